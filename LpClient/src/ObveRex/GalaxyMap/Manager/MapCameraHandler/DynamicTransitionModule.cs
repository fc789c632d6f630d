/*
 * Watches a camera's orthographic size each frame and performs the upper transition when it rises
 * above the upper trigger point, or the lower one when it falls below the lower trigger point.
 * Each fires once per crossing and is re-armed only when the opposite point is crossed.
 */
using UnityEngine;
using System.Collections;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class DynamicTransitionModule : MonoBehaviour
    {
        #region Instance Fields
        public Camera ControlledCamera;
        #endregion

        #region Public Methods
        public void ActivateTransitionHandler(Transition upperTransition, Transition lowerTransition)
        {
            // Each call starts a separate handler with its own flags; calling it twice runs both
            // at the same time.
            StartCoroutine(TransitionHandler(upperTransition, lowerTransition));
        }

        public void DeactivateAllTransitionHandlers()
        {
            // Stops every handler this component started.
            StopAllCoroutines();
        }
        #endregion

        #region Instance Methods

        /// <summary>
        /// Both flags start false, so a camera already beyond a trigger point fires that transition
        /// on the first frame. Example with upper 50 and lower 20: size 60 fires upper once, 30
        /// does nothing, 15 fires lower and re-arms upper, and 60 fires upper again.
        /// </summary>
        private IEnumerator TransitionHandler(Transition upperTransition, Transition lowerTransition)
        {
            var isUpperTransitionPointTriggered = false;
            var isLowerTransitionPointTriggered = false;
            while (true)
            {
                // Upper is tested first, so if the points overlap, a size above both triggers only
                // the upper transition.
                if (ControlledCamera.orthographicSize > upperTransition.TransitionTriggerPoint)
                {
                    isLowerTransitionPointTriggered = false;
                    if (!isUpperTransitionPointTriggered)
                    {
                        isUpperTransitionPointTriggered = true;
                        upperTransition.PerformTransition();
                    }
                }
                else if (ControlledCamera.orthographicSize < lowerTransition.TransitionTriggerPoint)
                {
                    isUpperTransitionPointTriggered = false;
                    if (!isLowerTransitionPointTriggered)
                    {
                        isLowerTransitionPointTriggered = true;
                        lowerTransition.PerformTransition();
                    }
                }
                yield return null;
            }
        }
        #endregion
    }
}
