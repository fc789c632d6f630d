/*
 * Restart panel: while enabled, pressing its button reloads the attack game state, and each enable
 * sets the first child label, if one exists, to the localized play-again text.
 */
using LpClient.GameState;
using UnityEngine;
using LpClient.Localization;

namespace LpClient.Combat.UI
{
	public class RestartUi : MonoBehaviour
	{
		public GenericButton RestartButton;

		void OnEnable ()
		{
			// The handler is added on every enable and removed again on disable.
			RestartButton.OnButtonPressed += HandleRestartButton;
			
			UILabel label = GetComponentInChildren<UILabel>();
			// A panel with no child label skips the text and keeps only the button handler.
			if (label)
			{
				label.text = LocalizationManager.Instance.Attack.ReplayPlayAgain;
			}
		}

		void OnDisable ()
		{
			RestartButton.OnButtonPressed -= HandleRestartButton;
		}

		void HandleRestartButton ()
		{			
			GameStateManager.Instance.ReloadState(GameState.GameState.Attack);
		}
	}
}
