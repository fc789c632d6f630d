/*
 * Lets keys drive the loading screen by hand: A starts showing it and S stops it, checked every
 * frame.
 */
using UnityEngine;

namespace LpClient.GameState.LoadingTransition
{
    public class LoadingTransitionTester : MonoBehaviour
    {
        public LoadingManager LoadingManager;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                LoadingManager.StartShowing();
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                LoadingManager.StopShowing();
            }
        }
    }
}
