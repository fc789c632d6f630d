/*
 * On Start, switches the game to the state set in InitialState.
 */
using UnityEngine;

namespace LpClient.GameState
{
	public class StartingState : MonoBehaviour 
	{
		public GameState InitialState;
		
		void Start () 
		{
			GameStateManager.Instance.SwitchState(InitialState);
		}
		
	}
}
