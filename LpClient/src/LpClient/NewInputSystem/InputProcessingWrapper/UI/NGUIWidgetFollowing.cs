/*
 * Keeps this transform placed over a target widget by adding up local positions from the target up
 * to the UiRoot and adding Offset. It repeats this every frame and writes only when the position
 * changed.
 */
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper.UI
{
    public class NGUIWidgetFollowing : MonoBehaviour
    {
        public Transform TargetWidget;
        public Vector3 Offset;

        private void Update()
        {
            MoveTransform();
        }

        public void MoveTransform()
        {
            if (TargetWidget != null)
            {
                Vector3 relativePos = GetWidgetRelativePosToUiRoot(TargetWidget) + Offset;

                if (transform.localPosition != relativePos)
                {
                    transform.localPosition = relativePos;
                }
            }
        }

        /// <summary>
        /// This is to compensate for the weird change in anchor that happens when we change container
        /// </summary>
        public Vector3 GetWidgetRelativePosToUiRoot(Transform targetWidget)
        {
            return GetWidgetRelativePosToUiRoot(SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot, targetWidget);
        }


        public static Vector3 GetWidgetRelativePosToUiRoot(UIRoot root, Transform targetWidget)
        {
            Vector3 relativePos = Vector3.zero;
            // Walks up the parents until reaching the root, so targetWidget must sit under root.
            // Only localPosition is summed, so the parents' rotation and scale are not applied.
            // For example, a target at (10,0,0) whose parent at (100,50,0) sits directly under the
            // root gives (110,50,0).
            for (Transform t = targetWidget; t != root.transform; t = t.parent)
            {
                relativePos += t.localPosition;
            }
            return relativePos;
        }
    }
}
