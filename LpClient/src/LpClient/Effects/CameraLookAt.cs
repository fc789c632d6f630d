/*
 * Turns this object so its forward axis points at a given world position.
 */
using UnityEngine;

namespace LpClient.Effects
{
    public class CameraLookAt : MonoBehaviour
    {
        #region Public methods

        public void LookAt(Vector3 position)
        {
            transform.LookAt(position);
        }

        #endregion
    }
}
