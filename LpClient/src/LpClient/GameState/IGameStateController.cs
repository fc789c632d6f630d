/*
 * Declares how a game state is entered, either directly or through a loading step that reports
 * completion through a callback, and how it is left for a given next state.
 */
using System;

namespace LpClient.GameState
{
	public interface IGameStateController
	{
		IGameStatePersistentLogic PersistentLogic { get; set; }

		void ActivateWithoutLoading();
		void ActivateWithLoading(Action onLoadingFinished);
		void Deactivate(GameState nextState);
	}
}
