/*
 * Switches the game to the galaxy map state when clicked, unless Disable has been called. Enable
 * turns clicking back on, and the button starts enabled.
 */
using LpClient.GameState;
using UnityEngine;
using CommonGameState = LpClient.GameState.GameState;

namespace LpClient.GUI.GalaxyMap
{
    public class GalaxyMapButton : MonoBehaviour
    {
        public Transform Glow;

		private bool _enabled = true;

        public void Disable()
        {
            _enabled = false;
        }

        public void Enable()
        {
            _enabled = true;
        }

        public void GalaxyMapButtonOnClick()
        {
            if(_enabled)
			{
				GameStateManager.Instance.SwitchState(CommonGameState.GalaxyMap, false);
			}
		}
    }
}
