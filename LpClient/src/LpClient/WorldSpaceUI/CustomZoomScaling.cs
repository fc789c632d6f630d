/*
 * Scales a target linearly with the orthographic size of a camera found by tag. The scale runs
 * from MinScale at the gesture handler's minimum zoom to MaxScale at its maximum. When the
 * handler's maximum is about zero, a maximum is estimated instead. The camera size is stepped up
 * by 0.5 until the extra size beyond the minimum would no longer fit the handler's bound height or
 * aspect-scaled width, and that estimate is cached. The camera and handler are looked up in
 * OnEnable, and Update rescales every frame.
 */
using System;
using LpClient.NewInputSystem;
using UnityEngine;
using LpClient.Utility.UnityDataClasses;

namespace LpClient.WorldSpaceUI
{
    public class CustomZoomScaling : MonoBehaviour
    {
        //Usage of this class.
        // Attach this class to the object that needs scaling (mostly UI that works in world space e.g. speedup icon)
        // If the camera is not attached to object with tag CameraShaker, assign the camera via CameraTag
        public UnityTag CameraTag;
        public Transform Target;
        public float MinScale = 0.5f;
        public float MaxScale = 1.1f;

        public Camera _camera;
        public CameraGestureInputHandler _zoomHandler;

        /// <summary>
        /// Null until the first estimate. Until then MaxZoom returns the handler's raw value.
        /// </summary>
        float? _maxZoomInCaseMaxZoomIsZero;

        private float MinZoom
        {
            get
            {
                return _zoomHandler.minZoomSize;
            }
        }

        private float MaxZoom
        {
            get
            {
                // Treats anything within 0.00001 of zero as zero, since the handler's value is a
                // float.
                if (Math.Abs(_zoomHandler.maxZoomSize) < 0.00001f && _maxZoomInCaseMaxZoomIsZero != null)
                {
                    return _maxZoomInCaseMaxZoomIsZero.Value;
                }
                return _zoomHandler.maxZoomSize;
            }
        }

        void OnEnable()
        {
            var cameraShakerObject = GameObject.FindGameObjectWithTag(CameraTag.tag);
            if (cameraShakerObject != null)
            {
                // If no object carries the tag, the camera keeps its serialized value. Scaling is
                // skipped while it is null.
                _camera = cameraShakerObject.GetComponent<Camera>();
            }
            _zoomHandler = FindObjectOfType<CameraGestureInputHandler>();
            if (Target == null)
            {
                // With no target assigned, this object scales itself.
                Target = transform;
            }
        }

        void Update()
        {
            AlleviateZoom();
        }

        private float FindMaxZoomInCaseMaxZoomIsZero()
        {
            if (Math.Abs(MaxZoom) < 0.00001f)
            {
                // Example with MinZoom 5, bound height 3, a current size of 5, and a wide enough
                // width: candidate 8 leaves 0 height, so stepping continues. Candidate 8.5 leaves
                // −0.5, so it returns 8.
                var curZoom = _camera.orthographicSize; //the zoom may not satisfy the bound right away
                var changeStep = 0.5f;
                while (true)
                {
                    // The candidate size is never allowed below MinZoom.
                    var minZoom = Mathf.Clamp(curZoom + changeStep, MinZoom, float.MaxValue);
                    var heightDiff = minZoom - MinZoom;
                    var widthDiff = heightDiff * Screen.width / Screen.height;
                    var remainingWidth = _zoomHandler.boundWidth - widthDiff;
                    var remainingHeight = _zoomHandler.boundHeight - heightDiff;
                    if (remainingHeight < 0 || remainingWidth < 0)
                    {
                        return curZoom;
                    }
                    curZoom += changeStep;

                }

            }
            // Reached only when the maximum is already nonzero, which the caller's own check
            // prevents.
            return 0;
        }

        void AlleviateZoom()
        {



            if (_zoomHandler != null && _camera != null)
            {
                if (Math.Abs(MaxZoom) < 0.00001f)
                {
                    // Once cached, MaxZoom returns the estimate, so this runs once unless the
                    // estimate itself came out zero.
                    _maxZoomInCaseMaxZoomIsZero = FindMaxZoomInCaseMaxZoomIsZero();
                }


                var maxMinScaleGap = MaxScale - MinScale;
                var maxMinZoomGap = MaxZoom - MinZoom;
                var curZoom = _camera.orthographicSize;
                // Example with zoom 5→15, scale 0.5→1.1 and size 10: (10−5)/10 × 0.6 + 0.5 = 0.8.
                // Sizes outside the zoom range give scales outside MinScale to MaxScale.
                var newScale = (curZoom - MinZoom) / (maxMinZoomGap) * maxMinScaleGap + MinScale;
                Target.localScale = new Vector3(newScale, newScale, newScale);
            }
        }
    }
}
