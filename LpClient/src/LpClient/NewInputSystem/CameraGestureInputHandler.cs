/*
 * Moves and zooms an orthographic camera in response to tap, pan and pinch events from the
 * GestureProcessingWrapper singleton, subscribing in OnEnable and unsubscribing in OnDisable. A
 * pan delta in screen pixels is stored by its handler, applied once in LateUpdate, and blended
 * into a momentum vector that a coroutine replays with damping after the pan ends; a new touch or
 * tap stops that glide. Pinch deltas accumulate into a scale relative to the size at pinch start,
 * and each zoom then pans so the pinch center stays put on screen. A pinch that ends outside
 * minZoomSize..maxZoomSize starts a spring coroutine that eases back along SpringCurve, and every
 * pan is clamped to a box around BoundPivot.
 */
using System;
using LpClient.GameSystems;
using LpClient.NewInputSystem.InputProcessingWrapper;
using UnityEngine;

namespace LpClient.NewInputSystem
{
    /// <summary>
    /// OnEnable and OnDisable reach GestureProcessingWrapper.Instance, so that instance must exist
    /// whenever this component is enabled or disabled.
    /// </summary>
    public class CameraGestureInputHandler : MonoBehaviour
    {
        public bool IsEnabled = true;
        /// <summary>
        /// World position that the pan bounds are measured from; it is Vector3.zero until set.
        /// </summary>
        public Vector3 BoundPivot
        {
            get => _originCamPos;
            set{ _originCamPos = value; }
        }

        public float minZoomSize = 5f;
        public float maxZoomSize = 10f;
        /// <summary>
        /// A pinch may overshoot minZoomSize and maxZoomSize as far as these limits, unless the
        /// Allow flags widen them; Spring then returns to the normal range.
        /// </summary>
        public float MinZoomSizeSpring = 4f;
        public float MaxZoomSizeSpring = 24f;
        /// <summary>
        /// Spring duration is SpringTimeBase scaled by the overshoot fraction, e.g. min 5, spring
        /// min 4, size 4.5: (5-4.5)/(5-4)*0.5 = 0.25 s.
        /// </summary>
        public float SpringTimeBase = 0.5f;
        private Vector3 _momentum = Vector3.zero;
        private Vector3 _scrollVector = Vector3.zero;
        private UnityEngine.Camera _controlledCamera;

        public AnimationCurve SpringCurve;

        public float boundHeight = 20f;
        public float boundWidth = 40f;
        /// <summary>
        /// Used by the bound setters below, e.g. width 40 gives height 25.
        /// </summary>
        private const float HeightToWidthRatio = 0.625f;
        public bool AllowGoingBeyondSpringMaxLimit = false;
        public bool AllowGoingBeyondSpringMinLimit = false;
        public float momentumDampening = 0.1f;
        /// <summary>
        /// Upper zoom clamp used when AllowGoingBeyondSpringMaxLimit is set and maxZoomSize is
        /// positive.
        /// </summary>
        private const int AbsoluteMaxCameraZoom = 500;
        
        private float CurrentCameraHeight => ControlledCamera.orthographicSize;
        
        /// <summary>
        /// Half-width in world units from the screen aspect, e.g. size 5 at 1920x1080 gives about
        /// 8.89.
        /// </summary>
        private float CurrentCameraWidth =>
            CurrentCameraHeight * Screen.width / Screen.height;

        private GestureProcessingWrapper GestureWrapper =>
            GestureProcessingWrapper.Instance;

        private Vector3 _originCamPos;
        private GestureParametersController _paramController;
        private bool _panInProgress;
        private bool _pinching;
        /// <summary>
        /// Orthographic size captured at the first pinch event; scale deltas are applied relative
        /// to it.
        /// </summary>
        private float _startPinchZoomLevel = -1f;
        /// <summary>
        /// Running sum of pinch deltaScale values; it is reset together with _lastTargetScale when
        /// the pinch finishes.
        /// </summary>
        private float _accumulatedDeltaScale;
        private float _lastTargetScale = 1f;
        private Coroutine _momentumCoroutine;
        private Coroutine _springCoroutine;
        private Vector2 _lastPinchCenter;
        /// <summary>
        /// Pending pan delta, consumed by LateUpdate. Each new pan event overwrites it, so only the
        /// last delta of a frame is applied.
        /// </summary>
        private Vector2? _initiaPan = null;

        public Camera ControlledCamera
        {
            get
            {
                // Falls back to Camera.main when the cached camera is destroyed or inactive. The
                // result can still be null, which is why every handler checks it.
                if (_controlledCamera == null || !_controlledCamera.isActiveAndEnabled) 
                {
                    _controlledCamera = Camera.main;
                }

                return _controlledCamera;
            }
        }

        public void SetBoundHeightBasedOnBoundWidth()
        {
            boundHeight = boundWidth * HeightToWidthRatio;
        }
        
        public void SetBoundWidthBasedOnBoundHeight()
        {
            boundWidth = boundHeight / HeightToWidthRatio;
        }

        /// <summary>
        /// Uses the controller built in Awake, so it must not run before Awake.
        /// </summary>
        public void InitParamaters()
        {
            _paramController.SetParams();
        }

        private void Awake()
        {
            _paramController = new GestureParametersController(this);
        }

        private void OnEnable()
        {
            GestureWrapper.OnTapRecognizedAndFinished += HandleOnTapAndFinishedRecognized;
            GestureWrapper.OnPanRecognized += HandleOnPanRecognized;
            GestureWrapper.OnPanFinished += HandleOnPanFinished;
            GestureWrapper.OnPinchRecognized += HandleOnPinchRecognized;
            GestureWrapper.OnPinchFinished += HandleOnPinchCompleted;
            GestureWrapper.OnAnyTouchRecognized += HandleOnAnyTouchRecognized;
            GestureWrapper.OnAnyTouchFinished += HandleOnAnyTouchFinished;
            
        }
        
        private void OnDisable()
        {
            GestureWrapper.OnTapRecognizedAndFinished -= HandleOnTapAndFinishedRecognized;
            GestureWrapper.OnPanRecognized -= HandleOnPanRecognized;
            GestureWrapper.OnPanFinished -= HandleOnPanFinished;
            GestureWrapper.OnPinchRecognized -= HandleOnPinchRecognized;
            GestureWrapper.OnPinchFinished -= HandleOnPinchCompleted;
            GestureWrapper.OnAnyTouchRecognized -= HandleOnAnyTouchRecognized;
            GestureWrapper.OnAnyTouchFinished -= HandleOnAnyTouchFinished;
        }

        private void HandleOnTapAndFinishedRecognized(GestureInfo gesture)
        {
            if (!IsEnabled || ControlledCamera == null) return;
            StopMomentum();
        }
        
        private void HandleOnPanRecognized(GestureInfo gesture)
        {
            if (!IsEnabled || ControlledCamera == null) return;
            // Only the first event of a pan halts a glide left over from the previous pan.
            if (!_panInProgress)
            {
                StopMomentum();
            }
            _scrollVector = gesture.deltaTranslation;
            _initiaPan = gesture.deltaTranslation;
            _panInProgress = true;
            // CalculateMomentum runs here and again in LateUpdate. A call with no new delta halves
            // the momentum, e.g. (10,0) first becomes (5,0) and then (2.5,0).
            CalculateMomentum();
        }

        
        private void HandleOnPanFinished(GestureInfo gesture)
        {
            if (!IsEnabled || ControlledCamera == null) return;
            // StartCoroutine runs ApplyingMomentum up to its first yield right away, so it copies
            // _momentum before the next line zeroes it.
            ApplyMomentum();
            _momentum = Vector3.zero;
            _panInProgress = false;
        }

        private void HandleOnPinchRecognized(GestureInfo gesture)
        {
            if (!IsEnabled || ControlledCamera == null) return;
            // A new pinch takes over from any running spring-back.
            StopSpring();
            
            if (!_pinching)
            {
                _startPinchZoomLevel = ControlledCamera.orthographicSize;
                _pinching = true;
            }
            ZoomWithinBounds(gesture.deltaScale, gesture.touchLocation);
        }

        private void HandleOnPinchCompleted(GestureInfo gesture)
        {
            if (!IsEnabled || ControlledCamera == null) return;
            _pinching = false;
            // A maxZoomSize of 0 or less disables the upper check.
            if (ControlledCamera.orthographicSize < minZoomSize ||
                (maxZoomSize > 0 && ControlledCamera.orthographicSize > maxZoomSize))
            {
                StartSpring();
            }

            // _startPinchZoomLevel is not reset here, but the next pinch overwrites it.
            _accumulatedDeltaScale = 0f;
            _lastTargetScale = 1f;
        }

        private void HandleOnAnyTouchRecognized(GestureInfo gesture)
        {
            if (!IsEnabled || ControlledCamera == null) return;
            StopMomentum();
        }

        private void HandleOnAnyTouchFinished(GestureInfo gesture)
        {
        }

        private void LateUpdate()
        {
            // When the handler has been disabled, the pending pan is dropped.
            if (_initiaPan != null && IsEnabled)
            {
                Pan(_initiaPan.Value.x, _initiaPan.Value.y);
                _initiaPan = null;
            }
            else
            {
                _initiaPan = null;
            }
            CalculateMomentum();
        }

        private void CalculateMomentum()
        {
            // Moves the momentum halfway toward the latest delta; the delta is then cleared so it
            // is counted only once.
            _momentum = Vector3.Lerp(_momentum, _scrollVector, 0.5f);
            _scrollVector = Vector3.zero;
        }
        
        private void ApplyMomentum()
        {
            _momentumCoroutine = StartCoroutine(ApplyingMomentum());
        }

        private void StopMomentum()
        {
            if (_momentumCoroutine != null) StopCoroutine(_momentumCoroutine);
        }

        private System.Collections.IEnumerator ApplyingMomentum()
        {
            var momentum = new Vector3(_momentum.x, _momentum.y, _momentum.z);
            // Each frame keeps (1 - momentumDampening) of the delta, e.g. 10, 9, 8.1 at 0.1. A
            // dampening of 0 keeps panning with the same delta until stopped.
            while (momentum.magnitude > 0.001f)
            {
                Pan(momentum.x, momentum.y);
                momentum = Vector3.Lerp(momentum, Vector3.zero, momentumDampening);
                yield return null;
            }
            
            yield return null;
        }

        private void StartSpring()
        {
            _springCoroutine = StartCoroutine(Spring());
        }

        private void StopSpring()
        {
            if (_springCoroutine != null) StopCoroutine(_springCoroutine);
        }

        private System.Collections.IEnumerator Spring()
        {
            float totalTime = 0;
            float accumulatedTime = 0;
            float targetZoom = 0;
            // When the size is inside the range, both branches are skipped, totalTime stays 0 and
            // no steps run.
            if (ControlledCamera.orthographicSize < minZoomSize)
            {
                totalTime = (minZoomSize - ControlledCamera.orthographicSize) / (minZoomSize - MinZoomSizeSpring) * SpringTimeBase;
                targetZoom = minZoomSize;
            }

            if (maxZoomSize > 0 && ControlledCamera.orthographicSize > maxZoomSize)
            {
                totalTime = (ControlledCamera.orthographicSize - maxZoomSize) / (MaxZoomSizeSpring - maxZoomSize) * SpringTimeBase;
                targetZoom = maxZoomSize;
            }

            var targetZoomDelta = targetZoom - ControlledCamera.orthographicSize;
            var beginZoom = ControlledCamera.orthographicSize;
            while (accumulatedTime < totalTime)
            {
                // The curve maps elapsed fraction to progress from beginZoom toward targetZoom,
                // anchored at the last pinch center.
                ChangeZoom(SpringCurve.Evaluate(accumulatedTime / totalTime) * targetZoomDelta + beginZoom, _lastPinchCenter);
                // Caps the time at totalTime so the loop ends after the step that reaches it.
                accumulatedTime = Mathf.Min(accumulatedTime + Time.deltaTime, totalTime);
                yield return null;
            }
            yield return null;
        }

        private void Pan(float deltaPanX, float deltaPanY)
        {
            // World units per screen pixel, e.g. size 5 at 1080 px height gives 10/1080, about
            // 0.0093.
            var widthInUnityUnits = CurrentCameraWidth * 2 / Screen.width;
            var heightInUnityUnits = CurrentCameraHeight * 2 / Screen.height;

            deltaPanX *= widthInUnityUnits;
            deltaPanY *= heightInUnityUnits;

            // Negated so the camera moves opposite to the drag and the content follows the finger.
            PanWithinBounds(new Vector2(-deltaPanX, -deltaPanY));
        }

        private void PanWithinBounds(Vector3 displacement)
        {
            // Offset from BoundPivot, expressed along the camera's own axes so the bounds follow
            // its rotation.
            var newCameraPos = ControlledCamera.transform.InverseTransformDirection(ControlledCamera.transform.position - _originCamPos);
            Vector3 position = newCameraPos + displacement;
            // Bounds shrink as the size grows past minZoomSize. With boundWidth 40, size 7, min 5
            // and 16:9, camH is 2, camW about 3.56 and maxX about 36.44. A negative bound clamps
            // to 0, which pins the camera to the pivot on that axis.
            var camH = ControlledCamera.orthographicSize - minZoomSize;
            var camW = camH * Screen.width / Screen.height;
            var maxXBound = Mathf.Clamp(boundWidth - camW, 0f, float.MaxValue);
            var maxYBound = Mathf.Clamp(boundHeight - camH, 0f, float.MaxValue);
            // A zero bound turns off clamping for that axis.
            if (Math.Abs(boundWidth) > 1e-06f)
            {
                position.x = Mathf.Clamp(position.x, -maxXBound, maxXBound);
            }
            if (Math.Abs(boundHeight) > 1e-06f)
            {
                position.y = Mathf.Clamp(position.y, -maxYBound, maxYBound);
            }
            // The allowed move is the clamped position minus the old offset, converted back to
            // world axes.
            displacement = position - newCameraPos;
            displacement = ControlledCamera.transform.TransformDirection(displacement);
            float newX = ControlledCamera.transform.position.x + displacement.x;
            float newY = ControlledCamera.transform.position.y + displacement.y;
            float newZ = ControlledCamera.transform.position.z + displacement.z;
            var newPosition = new Vector3(newX, newY, newZ);
            ControlledCamera.transform.position = newPosition;
        }

        /// <summary>
        /// Same bound math as PanWithinBounds for a proposed position and size, with strict limits.
        /// It returns true whenever either bound is zero.
        /// </summary>
        public bool CheckIfCameraPositionIsWithinBounds(Vector3 newCameraPosition, float cameraOrthographicSize)
        {
            var newCameraPos = ControlledCamera.transform.InverseTransformDirection(newCameraPosition - _originCamPos);
            var camH = cameraOrthographicSize - minZoomSize;
            var camW = camH * Screen.width / Screen.height;
            var maxXBound = Mathf.Clamp(boundWidth - camW, 0f, float.MaxValue);
            var maxYBound = Mathf.Clamp(boundHeight - camH, 0f, float.MaxValue);
            if (Math.Abs(boundWidth) > 1e-06f && Math.Abs(boundHeight) > 1e-06f)
            {
                return newCameraPos.x > -maxXBound && newCameraPos.x < maxXBound && newCameraPos.y > -maxYBound && newCameraPos.y< maxYBound;
            }
            return true;
        }

        private void ZoomWithinBounds(float deltaScale, Vector2 pinchCenter)
        {
            // NaN or infinite deltas count as no change.
            if (float.IsNaN(deltaScale) || float.IsInfinity(deltaScale)) 
            {
                deltaScale = 0;
            }
            _accumulatedDeltaScale += deltaScale;
            // Example: start size 8, sum 0.25 gives target 0.8; the change from 1 times 8 is -1.6,
            // so the size drops to 6.4. Spreading the fingers therefore lowers the size.
            var targetScale = 1.0f / (1 + _accumulatedDeltaScale); 
            var deltaZoom = (targetScale - _lastTargetScale) * _startPinchZoomLevel; 
            var nextZoom = GetNextZoomWithinBounds(deltaZoom);
            ChangeZoom(nextZoom, pinchCenter);
            _lastPinchCenter = pinchCenter;
            _lastTargetScale = targetScale;
        }

        private float GetNextZoomWithinBounds(float deltaZoom)
        {
            float nextZoom;
            // With a positive maxZoomSize the size is clamped to the spring limits or wider.
            // Otherwise only the lower spring limit applies, and any size that would make a bound
            // negative is refused.
            if (maxZoomSize > 0)
            {
                var maxZoom = AllowGoingBeyondSpringMaxLimit ? AbsoluteMaxCameraZoom : MaxZoomSizeSpring;
                var minZoom = AllowGoingBeyondSpringMinLimit ? 0 : MinZoomSizeSpring;
                nextZoom = Mathf.Clamp(ControlledCamera.orthographicSize + deltaZoom, minZoom, maxZoom);
            }
            else
            {
                nextZoom = Mathf.Clamp(ControlledCamera.orthographicSize + deltaZoom, MinZoomSizeSpring, float.MaxValue);
                var camH = nextZoom - minZoomSize;
                var camW = camH * Screen.width / Screen.height;
                var maxXBound = boundWidth - camW;
                var maxYBound = boundHeight - camH;
                if (maxYBound < 0 || maxXBound < 0)
                {
                    nextZoom = ControlledCamera.orthographicSize;
                }
            }
            return nextZoom;
        }

        private void ChangeZoom(float nextZoom, Vector2 pinchCenter)
        {
            // The pinch center goes through ConvertWorldPosition before resizing and back through
            // ConvertCameraPosition after. The pixel gap left is panned away, keeping that point
            // under the fingers.
            var worldPivotBeforeZoom = ScreenToWorldPoint(pinchCenter);
            ControlledCamera.orthographicSize = nextZoom;
            var worldPivotAfterZoom = WorldToScreenPoint(worldPivotBeforeZoom);
            var difference = pinchCenter - worldPivotAfterZoom;
            Pan(difference.x, difference.y);
        }

        private Vector2 ScreenToWorldPoint(Vector2 screenPoint)
        {
            return NewInputController.ConvertWorldPosition(screenPoint);
        }

        private Vector2 WorldToScreenPoint(Vector2 worldPoint)
        {
            return NewInputController.ConvertCameraPosition(worldPoint);
        }
    }
}
