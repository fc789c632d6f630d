/*
 * Moves and zooms one orthographic camera toward map targets, handling one focus request at a
 * time. Start builds a huge invisible quad on RayCastingLayer, and SetCamera turns that quad to
 * face back along the camera's view through the camera's position. A ray cast from a map point (x,
 * y, 0) back along that axis therefore lands on the spot the camera must occupy to centre that
 * point. Each public focus call runs at once when idle, or joins _focusQueues while a lerp is
 * active; each completed or cancelled lerp, and each instant zoom or centre, then starts the next
 * queued request. SetCamera must run after Start and before the focus calls, because they use the
 * camera, quad and gesture handler it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Constants;
using Common.Logic;
using Common.Logic.MapCache;
using Common.MathUtils;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.NewInputSystem.InputProcessingWrapper;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient
{
    public class CameraWrapper : SingletonMonoBehaviourSimple<CameraWrapper>
    {
        /// <summary>
        /// Layer given to the quad in Start and used as the only layer in every focus raycast mask;
        /// changing it after Start leaves the quad on the old layer.
        /// </summary>
        public int RayCastingLayer = 29;
        public Vector2 TargetCoordinate;

        public float Zoom = 11f;
        public float Speed;
        public AnimationCurve CameraZoomCurve;
        public float ZoomToDistanceInvertRatio;
        public float MinZoomDifference;

        private Camera _camera;
        private LpClient.NewInputSystem.CameraGestureInputHandler _cameraGestureInputHandler;

        private UICamera _currentUiInputCamera;
        private GameObject _quad;

        /// <summary>
        /// Set from the first frame of a curve zoom or DoLerp until it ends or is cancelled; while
        /// it is set, new focus requests are queued instead of run.
        /// </summary>
        private bool _isLerping;

        /// <summary>
        /// Pending focus requests in call order, drained one at a time by TryDequeueNextFocus.
        /// </summary>
        private Queue<Action> _focusQueues;

        private CameraBounder _cameraBounder;
        /// <summary>
        /// Completion callback of the running lerp, shared by the curve zoom and DoLerp;
        /// CancelCurrentLerp also invokes it through OnLerpingDone.
        /// </summary>
        private Action _callBack;

        #region trigger methods

        protected override void Awake()
        {
            base.Awake();

            _focusQueues = new Queue<Action>();
            _cameraBounder = new CameraBounder();
        }

        private void Start()
        {
            // The renderer is switched off but the collider stays, and the 10000 scale makes the
            // quad a plane wide enough to catch rays from far-off map points.
            _quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            _quad.GetComponent<MeshRenderer>().enabled = false;
            _quad.transform.localScale = new Vector3(10000f, 10000f, 10000f);
            _quad.transform.parent = transform;

            _quad.layer = RayCastingLayer;
        }

        #endregion

        #region normal methods

        #region interfaces

        /// <summary>
        /// Passes on the gesture handler given to SetCamera, so SetCamera must have run first.
        /// </summary>
        public void BoundCamera(Vector3 boundPivot, float maxZoomSize, float maxZoomSizeSpring, float boundWidth)
        {
            _cameraBounder.BoundCamera(_cameraGestureInputHandler, boundPivot, maxZoomSize, maxZoomSizeSpring,
                boundWidth);
        }

        public void UnboundCamera()
        {
            _cameraBounder.UnboundCamera(_cameraGestureInputHandler);
        }

        public float GetCurrentZoom()
        {
            // Zoom here is the orthographic size, so a larger value shows more of the map.
            return _camera.orthographicSize;
        }

        public void SetCameraGestureHandlerState(bool isEnabled)
        {
            _cameraGestureInputHandler.enabled = isEnabled;
        }

        #endregion

        #region Internals

        public void SetCamera(Camera mainCamera, NewInputSystem.CameraGestureInputHandler cameraGestureInputHandler)
        {
            // A running lerp is cancelled, and its queue cleared, before the camera is swapped, so
            // no coroutine keeps moving the old camera; its callback still fires.
            if (_isLerping)
            {
                CancelCurrentLerp(true);
            }

            _camera = mainCamera;
            _cameraGestureInputHandler = cameraGestureInputHandler;

            // The quad lies in the plane through the camera, square to its view, so every hit
            // point is a camera position in that plane and moving there keeps the camera's
            // distance from the map.
            _quad.transform.forward = -_camera.transform.forward;
            _quad.transform.position = _camera.transform.position;
        }

        /// <summary>
        /// Switching off remembers the UICamera current at that moment and disables it, doing
        /// nothing more while one is remembered; switching on re-enables that same one and forgets
        /// it.
        /// </summary>
        private void ToggleUiInput(bool isActive)
        {
            if (isActive)
            {
                if (_currentUiInputCamera != null)
                {
                    _currentUiInputCamera.enabled = true;
                    _currentUiInputCamera = null;
                }
            }
            else
            {
                if (_currentUiInputCamera == null)
                {
                    Camera cam = UICamera.currentCamera;

                    if (cam != null)
                    {
                        _currentUiInputCamera = cam.GetComponent<UICamera>();

                        if (_currentUiInputCamera != null)
                        {
                            _currentUiInputCamera.enabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The same check runs again when a request is dequeued, so a queued request still waits if
        /// a lerp started in between.
        /// </summary>
        private void CheckIfLerping(Action doLerp)
        {
            if (!_isLerping)
            {
                doLerp();
            }
            else
            {
                _focusQueues.Enqueue(doLerp);
            }
        }

        /// <summary>
        /// Position and zoom are applied together or not at all; a step the gesture handler reports
        /// as out of bounds is dropped, so the camera can stop short of its target.
        /// </summary>
        private void TryAdjustingCamera(Vector3 nextCameraPosition, float nextCameraZoom)
        {
            if (_cameraGestureInputHandler.CheckIfCameraPositionIsWithinBounds(nextCameraPosition, nextCameraZoom))
            {
                _camera.transform.position = nextCameraPosition;
                _camera.orthographicSize = nextCameraZoom;
            }
        }

        #endregion

        #region Zoom behaviour methods

        public void ZoomMainCamera(float targetZoom, float speed = 0, Action callBack = null)
        {
            CheckIfLerping(() =>
            {
                // Instant path: the size is set in place with no coroutine and _isLerping
                // untouched, so the queue is drained straight away.
                if (Math.Abs(speed) < ClientLogic.ClientConstants.FloatZeroTolerance)
                {
                    TryAdjustingCamera(_camera.transform.position, targetZoom);
                    if (callBack != null)
                    {
                        callBack();
                    }
                    TryDequeueNextFocus();
                }
                else
                {
                    // With a null target, speed is used directly as the fraction of the zoom done
                    // per second: 0.5 takes about two seconds, and anything under 0.1, negatives
                    // included, becomes 0.1, about ten seconds. forceZoomOut is true, so zooming
                    // out is animated too.
                    speed = Math.Max(0.1f, speed);

                    StartCoroutine(LerpToTargetCoroutine(null, speed, targetZoom, true, callBack));
                }
            });
        }

        public void ZoomMainCamera(float targetZoom, AnimationCurve zoomCurve, Action callBack = null)
        {
            CheckIfLerping(() => StartCoroutine(ZoomMainCameraCoroutine(targetZoom, zoomCurve, callBack)));
        }

        /// <summary>
        /// The curve value at the elapsed time is the lerp factor from the starting size, so a
        /// curve ending at 1 finishes on targetZoom. An empty curve gives an end time of 0, which
        /// skips the loop and fires the callback at once. UI input and gesture recognizers are left
        /// as they are.
        /// </summary>
        private IEnumerator<object> ZoomMainCameraCoroutine(float targetZoom, AnimationCurve zoomCurve, Action callBack)
        {
            _callBack = callBack;
            _isLerping = true;

            float time = 0f;
            float originalZoom = _camera.orthographicSize;
            float endTime = zoomCurve.length > 0 ? zoomCurve[zoomCurve.length - 1].time : 0f;
            // Ends when the zoom reaches the target or once the curve's last key time has passed.
            while (Mathf.Abs(_camera.orthographicSize - targetZoom) > ClientLogic.ClientConstants.FloatZeroTolerance && time < endTime)
            {
                time += Time.deltaTime;
                float progress = zoomCurve.Evaluate(time);
                float nextZoom = Mathf.Lerp(originalZoom, targetZoom, progress);
                TryAdjustingCamera(_camera.transform.position, nextZoom);
                yield return null;
            }

            CallTheCallBack();
            _isLerping = false;

            TryDequeueNextFocus();
        }

        #endregion

        #region Center to target behaviours methods

        /// <summary>
        /// Jumps with no coroutine; if the ray misses the quad the camera stays put, and the queue
        /// advances either way.
        /// </summary>
        public void CenterToTarget(Vector2 targetCoordinate, float targetZoom)
        {
            CheckIfLerping(() =>
            {
                RaycastHit raycastHit;
                Ray ray = new Ray(new Vector3(targetCoordinate.x, targetCoordinate.y, 0f),
                    _quad.transform.forward);
                // Only the quad's layer is tested, with no distance limit.
                if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, 1 << RayCastingLayer))
                {
                    Vector3 worldTargetCoordinate = raycastHit.point;
                    TryAdjustingCamera(worldTargetCoordinate, targetZoom);
                }

                TryDequeueNextFocus();
            });
        }

        /// <summary>
        /// Returns the world centre of an area: its universal grid coordinate times the area width
        /// in world units, plus half that width on each axis. For example, area (2, 3) with
        /// AreaSize_SlotUnit 10 and GridSize_UnityUnit 1.5 gives (30, 45) + (7.5, 7.5) = (37.5,
        /// 52.5). Only the low eight bits of areaIndex count, because of the byte cast.
        /// </summary>
        public Vector2 GetCoordinatePosition(Guid clusterId, int areaIndex, int slot)
        {
            IMapCacheRepository cacheRepository = MapManager.Instance.CacheRepository;

            Point2 areaCoordinate = ClusterLogic.GetUniversalCoordinateForArea(cacheRepository, clusterId,
                (byte) areaIndex);
            GalaxyMapConstant galaxyMapConstant = Conf.Instance.GalaxyMapConstant;

            Vector2 areaPixelCoordinate = new Vector2(
                areaCoordinate.x * galaxyMapConstant.AreaSize_SlotUnit * galaxyMapConstant.GridSize_UnityUnit,
                areaCoordinate.y * galaxyMapConstant.AreaSize_SlotUnit * galaxyMapConstant.GridSize_UnityUnit);

            Vector2 areaCenterPixel = new Vector2(
                galaxyMapConstant.AreaSize_SlotUnit / 2.0f * galaxyMapConstant.GridSize_UnityUnit,
                galaxyMapConstant.AreaSize_SlotUnit / 2.0f * galaxyMapConstant.GridSize_UnityUnit);

            areaPixelCoordinate.Set(areaPixelCoordinate.x + areaCenterPixel.x, areaPixelCoordinate.y + areaCenterPixel.y);

            return areaPixelCoordinate;
        }

        public void LerpToCoordinate(Guid clusterId, int areaIndex, int slot)
        {
            // Uses the area handler's lookup rather than the method above; a null result starts no
            // focus.
            Vector2? planetPosition = MapManager.Instance.AreaHandler.GetCoordinatePosition(clusterId, areaIndex, slot);
            if (planetPosition != null)
            {
                LerpToTargetWithSpeed(planetPosition.Value, Conf.Instance.ZoomConstant.GalaxyMapFocuserSpeed, null,
                    true, null);
            }
        }

        /// <summary>
        ///     Focus to a planet of the area.
        /// </summary>
        public void LerpToCoordinate(Guid clusterId, int areaIndex, float zoom)
        {
            ClusterCache clusterCache = MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId);
            int areaHash = clusterCache.GetAreaHash((byte)areaIndex);
            // First() below throws when this list is empty, so the area must hold at least one
            // planet.
            List<int> areaPlanetIndices = MapManager.Instance.CacheRepository.GetPlanetIndices(areaHash);

            //Just take any position.
            Vector2? planetPosition = MapManager.Instance.AreaHandler.GetCoordinatePosition(clusterId, areaIndex,
                areaPlanetIndices.First());
            if (planetPosition != null)
            {
                LerpToTargetWithSpeed(planetPosition.Value, Conf.Instance.ZoomConstant.GalaxyMapFocuserSpeed, zoom,
                    true, null);
            }
        }

        #endregion

        #region Lerp behaviour

        /// <summary>
        /// allowLerpCanceling reattaches the recognizers together with the focuser canceler, so
        /// gestures can interrupt the move; otherwise gestures stay detached until the lerp ends.
        /// </summary>
        public void LerpToTargetWithSpeed(Vector2? targetCoordinate, float speed, float? zoom = null, bool forceZoomOut = false,
            Action callBack = null, bool allowLerpCanceling = false)
        {
            CheckIfLerping(() =>
            {
                // Speeds below 0.1, including zero and negatives, become 0.1, which keeps the rate
                // positive.
                speed = Math.Max(0.1f, speed);
                StartCoroutine(LerpToTargetCoroutine(targetCoordinate, speed, zoom, forceZoomOut, callBack,
                    allowLerpCanceling));
            });
        }

        public void LerpToTargetWithTime(Vector2 targetCoordinate, float time, float? zoom, Action callBack)
        {
            CheckIfLerping(() =>
            {
                // Duration is clamped to at least 1. It is then converted to a per-second rate
                // for DoLerp, so larger values finish slower.
                time = Math.Max(1.0f, time);
                StartCoroutine(LerpToTargetWithTime(targetCoordinate, time, zoom, false, callBack));
            });
        }

        private IEnumerator<object> LerpToTargetWithTime(Vector2 targetCoordinate, float time, float? zoom,
            bool forceZoomOut, Action callBack, bool allowLerpCanceling = false)
        {
            Vector3? destinationCameraPos = SolveDestinationCameraPos(targetCoordinate, allowLerpCanceling);
            if (destinationCameraPos != null)
            {
                // When the ray misses, no lerp runs and the callback is not called.
                yield return StartCoroutine(DoLerp(destinationCameraPos.Value, 1f / time, zoom, forceZoomOut, callBack));
            }
        }

        /// <summary>
        /// For a target, the move's length is the camera distance plus the zoom change times
        /// ZoomMultiplier (0.15 when unset). That length divided by the speed gives a duration,
        /// which is held between MinFocuserTime and MaxFocuserTime (0.5 and 1.2 seconds when unset)
        /// and then turned into the fraction-per-second rate that DoLerp expects.
        /// </summary>
        private IEnumerator<object> LerpToTargetCoroutine(Vector2? targetCoordinate, float rate, float? zoom,
            bool forceZoomOut, Action callBack, bool allowLerpCanceling = false)
        {
            Vector3 originalCameraPos = _camera.transform.position;
            if (targetCoordinate != null)
            {
                Vector3? destinationCameraPos = SolveDestinationCameraPos(targetCoordinate.Value, allowLerpCanceling);
                if (destinationCameraPos != null)
                {
                    float originalCameraZoom = _camera.orthographicSize;

                    float distance = Vector3.Distance(originalCameraPos, destinationCameraPos.Value);
                    if (zoom != null)
                    {
                        float zoomDiff = Math.Abs(zoom.Value - originalCameraZoom);
                        float zoomMultiplier = Conf.Instance.ZoomConstant.ZoomMultiplier;
                        if (zoomMultiplier == 0)
                        {
                            zoomMultiplier = 0.15f;
                        }
                        distance += zoomDiff * zoomMultiplier;
                    }
                    float time = distance / rate;
                    float maxFocuserTime = Conf.Instance.ZoomConstant.MaxFocuserTime;
                    if (maxFocuserTime == 0)
                    {
                        maxFocuserTime = 1.2f;
                    }
                    float minFocuserTime = Conf.Instance.ZoomConstant.MinFocuserTime;
                    if (minFocuserTime == 0)
                    {
                        minFocuserTime = 0.5f;
                    }
                    // With the default limits and speed 20: distance 30 gives 1.5 s, capped to
                    // rate 1/1.2 for 1.2 s; distance 5 gives 0.25 s, raised to rate 2 for 0.5 s;
                    // distance 16 gives 0.8 s, kept as rate 20 / 16 = 1.25.
                    if (time > maxFocuserTime)
                    {
                        rate = 1/maxFocuserTime;
                    }
                    else if (time < minFocuserTime)
                    {
                        rate = 1 / minFocuserTime;
                    }
                    else
                    {
                        rate /= distance;
                    }
                    yield return StartCoroutine(DoLerp(destinationCameraPos.Value, rate, zoom, forceZoomOut, callBack));
                }
            }
            else
            {
                // With no target the camera stays where it is and only the zoom changes, using
                // rate unchanged as the fraction per second.
                yield return StartCoroutine(DoLerp(originalCameraPos, rate, zoom, forceZoomOut, callBack));
            }
        }

        /// <summary>
        /// On a hit, gesture recognizers are detached before the lerp begins and restored in
        /// OnLerpingDone. A miss returns null and leaves gestures as they were.
        /// </summary>
        private Vector3? SolveDestinationCameraPos(Vector2 targetCoordinate, bool allowLerpCanceling)
        {
            RaycastHit raycastHit;
            Ray ray = new Ray(new Vector3(targetCoordinate.x, targetCoordinate.y, 0f),
                _quad.transform.forward);
            if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, 1 << RayCastingLayer))
            {
                GestureProcessingWrapper.Instance.RemoveRecognizers();
                ToggleLerpCancelingUsingGesture(allowLerpCanceling);

                Vector3 worldTargetCoordinate = raycastHit.point;
                return worldTargetCoordinate;
            }

            return null;
        }

        /// <summary>
        /// Position, and zoom where allowed, follow one shared progress value from 0 to 1. Each
        /// frame it grows by rate times frame time, capped at 0.1, so every lerp lasts at least ten
        /// frames.
        /// </summary>
        private IEnumerator<object> DoLerp(Vector3 destinationCameraPos, float rate, float? zoom, bool forceZoomOut,
            Action callBack)
        {
            _isLerping = true;
            _callBack = callBack;

            Vector3 originalCameraPos = _camera.transform.position;
            float originalCameraZoom = _camera.orthographicSize;

            float process = 0f;

            int frameAccumulation = 0;
            float processAccumulation = 0f;

            while (process < 1f)
            {
                // Called every frame, but only the first call acts, so UI input stays off for the
                // whole move.
                ToggleUiInput(false);

                float processDelta = Mathf.Clamp(rate * Time.deltaTime, 0f, 0.1f);
                float easedProcessDelta;
                // The first two steps are taken raw. From the third frame on, each step is held
                // within 0.005 of processAccumulation divided by frameAccumulation, which damps
                // frame-time spikes; with an average near 0.02, a hitch step of 0.1 becomes 0.025.
                if (frameAccumulation == 0)
                {
                    easedProcessDelta = processDelta;
                }
                else
                {
                    float avgProcessDelta = frameAccumulation > 1 ? processAccumulation / frameAccumulation : processDelta;

                    easedProcessDelta = Mathf.Clamp(processDelta, avgProcessDelta - 0.005f, avgProcessDelta + 0.005f);
                    processAccumulation += easedProcessDelta;
                }

                frameAccumulation++;
                process += easedProcessDelta;

                // process can pass 1 on the last frame, but Unity's Lerp clamps its factor, so the
                // final step lands on the destination.
                Vector3 nextPosition = Vector3.Lerp(originalCameraPos, destinationCameraPos, process);
                TryAdjustingCamera(nextPosition, _camera.orthographicSize);

                if (zoom != null)
                {
                    // Zooming in is always animated, while zooming out happens only when
                    // forceZoomOut is set; otherwise the size is left alone. Zoom is applied after
                    // the move, so each is bounds-checked on its own.
                    if (originalCameraZoom > zoom.Value || (originalCameraZoom < zoom.Value && forceZoomOut))
                    {
                        float nextZoom = Mathf.Lerp(originalCameraZoom, zoom.Value, process);
                        TryAdjustingCamera(_camera.transform.position, nextZoom);
                    }
                }

                yield return null;
            }

            OnLerpingDone();
        }

        #endregion

        #region Cancel lerp methods

        /// <summary>
        /// Runs both when a lerp ends normally and when it is cancelled: UI input comes back on,
        /// recognizers are restored and the canceler is removed before the callback runs.
        /// </summary>
        private void OnLerpingDone()
        {
            ToggleUiInput(true);

            GestureProcessingWrapper.Instance.AttachRecognizers();
            ToggleLerpCancelingUsingGesture(false);

            // The callback runs while _isLerping is still true, so any focus it requests joins the
            // queue behind existing entries and is then started by TryDequeueNextFocus below.
            CallTheCallBack();
            _isLerping = false;

            TryDequeueNextFocus();
        }

        #endregion

        #region Misc methods

        /// <summary>
        /// Takes a single entry; the rest are pulled one by one as each focus completes.
        /// </summary>
        private void TryDequeueNextFocus()
        {
            if (_focusQueues.Count > 0)
            {
                Action nextFocus = _focusQueues.Dequeue();
                CheckIfLerping(() => nextFocus());
            }
        }

        private void CallTheCallBack()
        {
            if (_callBack != null)
            {
                _callBack();
            }
        }

        #endregion

        #region Speed Override methods

        /// <summary>
        /// StopAllCoroutines stops every coroutine on this component, curve zooms included.
        /// OnLerpingDone then still fires the stored callback and, unless the queue was cleared,
        /// starts the next focus.
        /// </summary>
        public void CancelCurrentLerp(bool clearQueue)
        {
            if (clearQueue)
            {
                _focusQueues.Clear();
            }

            StopAllCoroutines();
            OnLerpingDone();
        }

        private void ToggleLerpCancelingUsingGesture(bool allowLerpCanceling)
        {
            if (allowLerpCanceling)
            {
                GestureProcessingWrapper.Instance.AttachRecognizers();
                GestureProcessingWrapper.Instance.AttachFocuserCanceler();
            }
            else
            {
                GestureProcessingWrapper.Instance.RemoveFocuserCanceler();
            }
        }

        #endregion

        #endregion
    }
}
