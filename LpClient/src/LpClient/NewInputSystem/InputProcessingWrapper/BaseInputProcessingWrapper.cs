using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper
{
    /// <summary>
    /// Wrapper class that tells whether the touch position is eligible.
    /// </summary>
    public abstract class BaseInputProcessingWrapper : MonoBehaviour
    {
        /// <summary>
        /// Simple flag to check whether things are being processed.
        /// </summary>
        public bool IsProcessing = false;

        /// <summary>
        /// Decides whether a touch at the given position should be handled by this wrapper.
        /// </summary>
        public abstract bool CheckEligibleInput(Vector3 touchPos);
    }
}
