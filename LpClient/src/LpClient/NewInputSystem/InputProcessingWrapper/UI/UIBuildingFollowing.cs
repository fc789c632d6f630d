/*
 * Keeps a UI element over a world target. The target is either a Transform followed every frame or
 * a fixed point. Each placement maps the world point to screen pixels, then into units of the UI
 * camera's orthographic view, assigns that to position and adds Offset in local space.
 */
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper.UI
{
    public class UIBuildingFollowing : MonoBehaviour
    {
        public Transform targetBuilding;
        public Vector3 Offset;
        /// <summary>
        /// This fixed point is used when no Transform is set; a Transform target wins while it
        /// exists.
        /// </summary>
        private Vector3? _targetPosition;

        private static Camera Camera
        {
            get { return UICamera.mainCamera; }
        }

        public void SetTarget(Transform targetTransform)
        {
            targetBuilding = targetTransform;
            FollowBuilding();
        }

        public void SetTargetWithFrameDelay(Transform targetTransform)
        {
            // The coroutine resumes on the next frame, so the target is assigned and positioned
            // one frame later.
            this.StartCoroutine(WaitForOneFrame(targetTransform));
        }

        private System.Collections.IEnumerator WaitForOneFrame(Transform targetTransform)
        {
            yield return null;
            SetTarget(targetTransform);
        }

        public void SetTarget(Vector3 targetPosition)
        {
            targetBuilding = null;
            _targetPosition = targetPosition;
            transform.position = GetCameraPosition(_targetPosition.Value);
            transform.localPosition += Offset;
        }

        /// <summary>
        /// Example on a 1920x1080 screen with orthographic size 1: a point at pixel (1440, 810)
        /// becomes (480, 270), then about (0.444, 0.25) after dividing by 1080, then (0.889, 0.5);
        /// with no UI camera the size is taken as 1.
        /// </summary>
        public static Vector3 GetCameraPosition(Vector3 pos)
        {
            var buildingPos = NewInputController.ConvertCameraPosition(pos);
            buildingPos.x -= Screen.width / 2f;
            buildingPos.y -= Screen.height / 2f;
            buildingPos /= Screen.height;

            var cameraSize = 1f;
            if (Camera != null)
            {
                cameraSize = Camera.orthographicSize;
            }

            buildingPos *= (cameraSize * 2.0f);
            return buildingPos;
        }

        public void SetUiPosition(Vector2 worldPosition)
        {
            // This sets position only: Offset is not added and nothing is stored, so the next
            // Update with a target overrides it.
            transform.position = GetCameraPosition(worldPosition);
        }

        private void Update()
        {
            FollowBuilding();
        }

        private void FollowBuilding()
        {
            if (targetBuilding != null)
            {
                transform.position = GetCameraPosition(targetBuilding.position);
                transform.localPosition += Offset;
            }
            else if (_targetPosition != null)
            {
                transform.position = GetCameraPosition(_targetPosition.Value);
                transform.localPosition += Offset;
            }
        }
    }
}
