/*
 * Records the camera's starting position on Awake and moves the camera back there each time the
 * component is enabled, except during the Attack state, where the current position is kept.
 */
using LpClient.GameState;
using UnityEngine;

namespace LpClient.GameSystems
{
    public class MainCameraDefaultPosition : MonoBehaviour
    {
        private Vector3 _originCameraPosition;

        private void Awake()
        {
            _originCameraPosition = transform.position;
        }

        private void OnEnable()
        {
            ResetToDefaultPosition();
        }

        private void ResetToDefaultPosition()
        {
            if (GameStateManager.Instance.CurrentState() == GameState.GameState.Attack)
            {
                return;
            }

            transform.position = _originCameraPosition;
        }
    }
}
