/*
 * Turns raw touches into gesture events for the rest of the client, and runs a second set of
 * recognizers that stops a camera move when the player touches the screen. Awake scales a movement
 * threshold to the screen, builds both sets, wires their handlers and registers the main set with
 * TouchKit. Each main handler builds a GestureInfo and raises one of the public events, unless a
 * UI wrapper is already handling the input. Each focuser handler stops the camera lerp and
 * unregisters its whole set, so the set acts only once per AttachFocuserCanceler call. Two flags
 * keep attach and remove calls from registering or unregistering a set twice.
 */
using LpClient.NewInputSystem.InputProcessingWrapper.TouchRecognizer;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper
{
    public class GestureProcessingWrapper : BaseInputProcessingWrapper
    {
        #region EventHandlers

        public delegate void GestureEvent(GestureInfo gesture);

        /// <summary>
        /// Each event starts with an empty handler, so the recognizer callbacks can raise it
        /// without a null check even when nothing has subscribed.
        /// </summary>
        public event GestureEvent OnTapRecognizedAndFinished = a => { };
        public event GestureEvent OnPanRecognized = a => { };
        public event GestureEvent OnPanFinished = a => { };
        public event GestureEvent OnLongPressRecognized = a => { };
        public event GestureEvent OnLongPressFinished = a => { };
        public event GestureEvent OnPinchRecognized = a => { };
        public event GestureEvent OnPinchFinished = a => { };
        public event GestureEvent OnAnyTouchRecognized = a => { };
        public event GestureEvent OnAnyTouchFinished = a => { };

        #endregion

        #region TouchKit Recognizers

        /// <summary>
        /// The fields come in two sets. The plain ones feed the public events, and the focuser ones
        /// only cancel the camera lerp. Each set is registered with TouchKit on its own.
        /// </summary>
        private TKAnyTouchRecognizer _anyTouchRecognizer;
        private TKLongPressRecognizer _focuserLongPressRecognizer;
        private PanRecognizer _focuserPanRecognizer;
        private TKPinchRecognizer _focuserPinchRecognizer;
        private TapRecognizer _focuserTapRecognizer;
        private TKLongPressRecognizer _longPressRecognizer;
        private PanRecognizer _panRecognizer;
        private TKPinchRecognizer _pinchRecognizer;
        private TapRecognizer _tapRecognizer;

        #endregion

        #region Constants

        private const float MinDeltaMovementCoeff = 11.8f;

        #endregion

        #region Properties

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before the component wakes and
        /// after it is destroyed.
        /// </summary>
        public static GestureProcessingWrapper Instance { get; private set; }

        #endregion

        #region Publics

        /// <summary>
        /// Read only by AllowProcessing. Either one may be left unassigned, and it is then ignored.
        /// </summary>
        public UIProcessingWrapper UIWrapper;
        public WorldSpaceUIProcessingWrapper WorldSpaceUIWrapper;

        #endregion

        #region Privates

        /// <summary>
        /// Records whether the matching recognizer set is currently registered with TouchKit, so
        /// that attach and remove calls can be repeated safely.
        /// </summary>
        private bool _touchIsEnabled;
        private bool _focuserCancelerIsEnabled;

        #endregion

        #region Functions

        private void Awake()
        {
            Instance = this;

            Vector2 idealResolution = new Vector2(320, 180);
            // Gives the screen size as a multiple of 320x180. For example, 1920x1080 gives (6, 6)
            // and 1280x720 gives (4, 4).
            Vector2 currentResolution = new Vector2(Screen.width/idealResolution.x, Screen.height/idealResolution.y);
            float averageResolution = (currentResolution.x + currentResolution.y)/2;


            // The threshold grows with the screen size. For example, 11.8 * 6 = 70.8 at 1920x1080
            // and 11.8 * 4 = 47.2 at 1280x720. The tap and pan recognizers of both sets get the
            // same value.
            float minDeltaMovement = MinDeltaMovementCoeff * averageResolution;
            _tapRecognizer = new TapRecognizer(0.5f, minDeltaMovement);
            _panRecognizer = new PanRecognizer(minDeltaMovement);

            _longPressRecognizer = new TKLongPressRecognizer();
            _pinchRecognizer = new TKPinchRecognizer();
            // The any-touch area is the full screen as sized at Awake. A later change of
            // resolution does not resize it.
            _anyTouchRecognizer = new TKAnyTouchRecognizer(new TKRect(0.0f, 0.0f, Screen.width, Screen.height));

            _focuserTapRecognizer = new TapRecognizer(0.5f, minDeltaMovement);
            _focuserPanRecognizer = new PanRecognizer(minDeltaMovement);
            _focuserPinchRecognizer = new TKPinchRecognizer();
            _focuserLongPressRecognizer = new TKLongPressRecognizer();

            // The handlers are subscribed before the recognizers are registered, so no gesture can
            // fire on a recognizer that has no handler yet.
            SubscribeFocuserCancelerEvents();
            SubscribeGestureRecognizerEvents();
            // This call does nothing if TouchKit has no instance at this point. AttachRecognizers
            // must then be called again later.
            AttachRecognizers();
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void SubscribeGestureRecognizerEvents()
        {
            _pinchRecognizer.gestureRecognizedEvent +=
                obj =>
                {
                    // When a UI wrapper is handling the input, this returns early, so pan and tap
                    // stay enabled during that pinch.
                    if (!AllowProcessing())
                        return;

                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    pinchgesture.OriginalTouchLocation = pinchgesture.touchLocation;
                    pinchgesture.deltaScale = obj.deltaScale;
                    OnPinchRecognized(pinchgesture);

                    // Pan and tap are switched off and reset once a pinch is recognized, so that
                    // the two-finger gesture does not also fire pan or tap events. They stay off
                    // until the pinch completes or AttachRecognizers runs.
                    _panRecognizer.enabled = false;
                    _tapRecognizer.enabled = false;

                    _panRecognizer.reset();
                    _tapRecognizer.reset();
                };
            _pinchRecognizer.gestureCompleteEvent +=
                obj =>
                {
                    // Pan and tap are re-enabled before the AllowProcessing check, so they come
                    // back even when the finished pinch is not reported.
                    _panRecognizer.enabled = true;
                    _tapRecognizer.enabled = true;

                    if (!AllowProcessing())
                        return;

                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    pinchgesture.OriginalTouchLocation = pinchgesture.touchLocation;
                    pinchgesture.deltaScale = obj.deltaScale;
                    OnPinchFinished(pinchgesture);
                };
            _panRecognizer.GestureRecognizedEvent +=
                obj =>
                {
                    if (!AllowProcessing())
                        return;

                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    pinchgesture.deltaTranslation = obj.DeltaTranslation;
                    // Unlike the other handlers, this one reports where the pan started as the
                    // original location, while touchLocation holds the current point.
                    pinchgesture.OriginalTouchLocation = obj.PanStartingPoint;
                    // Resets the tap recognizer so that a touch which has turned into a drag is
                    // not also reported as a tap.
                    _tapRecognizer.reset();
                    OnPanRecognized(pinchgesture);
                };
            _panRecognizer.GestureCompleteEvent +=
                obj =>
                {
                    if (!AllowProcessing())
                        return;

                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    // On completion the original location is the end point, not the pan start.
                    pinchgesture.OriginalTouchLocation = pinchgesture.touchLocation;
                    pinchgesture.deltaTranslation = obj.DeltaTranslation;
                    OnPanFinished(pinchgesture);
                };
            _tapRecognizer.GestureRecognizedEvent +=
                obj =>
                {
                    if (!AllowProcessing())
                        return;
                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    pinchgesture.OriginalTouchLocation = pinchgesture.touchLocation;
                    OnTapRecognizedAndFinished(pinchgesture);
                };
            _longPressRecognizer.gestureRecognizedEvent +=
                obj =>
                {
                    if (!AllowProcessing())
                        return;
                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    pinchgesture.OriginalTouchLocation = pinchgesture.touchLocation;
                    OnLongPressRecognized(pinchgesture);
                };
            _longPressRecognizer.gestureCompleteEvent +=
                obj =>
                {
                    if (!AllowProcessing())
                        return;
                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    pinchgesture.OriginalTouchLocation = pinchgesture.touchLocation;
                    OnLongPressFinished(pinchgesture);
                };
            // The enter and exit events of the full-screen area become the any-touch started and
            // finished events.
            _anyTouchRecognizer.onEnteredEvent +=
                obj =>
                {
                    if (!AllowProcessing())
                        return;
                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    pinchgesture.OriginalTouchLocation = pinchgesture.touchLocation;
                    OnAnyTouchRecognized(pinchgesture);
                };
            _anyTouchRecognizer.onExitedEvent +=
                obj =>
                {
                    if (!AllowProcessing())
                        return;
                    GestureInfo pinchgesture = new GestureInfo();
                    pinchgesture.touchLocation = ConvertTouchLocation(obj);
                    pinchgesture.OriginalTouchLocation = pinchgesture.touchLocation;
                    OnAnyTouchFinished(pinchgesture);
                };
        }

        /// <summary>
        /// Returns the recognizer's touchLocation() unchanged.
        /// </summary>
        private Vector2 ConvertTouchLocation(TKAbstractGestureRecognizer tkAbstractGestureRecognizer)
        {
            return tkAbstractGestureRecognizer.touchLocation();
        }

        /// <summary>
        /// These handlers all do the same thing. Whichever focuser gesture is recognized first
        /// stops the camera lerp and unregisters all four focuser recognizers.
        /// </summary>
        private void SubscribeFocuserCancelerEvents()
        {
            _focuserTapRecognizer.GestureRecognizedEvent +=
                recognizer =>
                {
                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.CancelCurrentLerp(false);
                    RemoveFocuserCanceler();
                };
            _focuserPanRecognizer.GestureRecognizedEvent +=
                recognizer =>
                {
                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.CancelCurrentLerp(false);
                    RemoveFocuserCanceler();
                };
            _focuserPinchRecognizer.gestureRecognizedEvent +=
                recognizer =>
                {
                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.CancelCurrentLerp(false);
                    RemoveFocuserCanceler();
                };
            _focuserLongPressRecognizer.gestureRecognizedEvent +=
                recognizer =>
                {
                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.CancelCurrentLerp(false);
                    RemoveFocuserCanceler();
                };
        }

        #region Adding and Removing TouchKit Recognizers Logic

        public void AttachRecognizers()
        {
            // Both guards make the call do nothing when TouchKit has no instance or the main set
            // is already registered.
            if (TouchKit.instance == null)
                return;

            if (_touchIsEnabled)
                return;

            // Re-enabling tap and pan covers the case where a pinch was recognized and the set was
            // then removed before the pinch completed, which would leave them off.
            _tapRecognizer.enabled = true;
            _panRecognizer.enabled = true;

            TouchKit.addGestureRecognizer(_pinchRecognizer);
            TouchKit.addGestureRecognizer(_tapRecognizer);
            TouchKit.addGestureRecognizer(_panRecognizer);
            TouchKit.addGestureRecognizer(_longPressRecognizer);
            TouchKit.addGestureRecognizer(_anyTouchRecognizer);
            _touchIsEnabled = true;
        }

        public void RemoveRecognizers()
        {
            if (TouchKit.instance == null)
                return;

            if (!_touchIsEnabled)
                return;

            TouchKit.removeGestureRecognizer(_pinchRecognizer);
            TouchKit.removeGestureRecognizer(_tapRecognizer);
            TouchKit.removeGestureRecognizer(_panRecognizer);
            TouchKit.removeGestureRecognizer(_longPressRecognizer);
            TouchKit.removeGestureRecognizer(_anyTouchRecognizer);
            _touchIsEnabled = false;
        }

        /// <summary>
        /// Registers the focuser set once. Until one of its gestures is recognized or
        /// RemoveFocuserCanceler runs, calling this again does nothing.
        /// </summary>
        public void AttachFocuserCanceler()
        {
            if (TouchKit.instance == null)
                return;

            if (_focuserCancelerIsEnabled)
                return;

            TouchKit.addGestureRecognizer(_focuserTapRecognizer);
            TouchKit.addGestureRecognizer(_focuserPanRecognizer);
            TouchKit.addGestureRecognizer(_focuserPinchRecognizer);
            TouchKit.addGestureRecognizer(_focuserLongPressRecognizer);
            _focuserCancelerIsEnabled = true;
        }

        public void RemoveFocuserCanceler()
        {
            if (TouchKit.instance == null)
                return;

            if (!_focuserCancelerIsEnabled)
                return;

            TouchKit.removeGestureRecognizer(_focuserTapRecognizer);
            TouchKit.removeGestureRecognizer(_focuserPanRecognizer);
            TouchKit.removeGestureRecognizer(_focuserPinchRecognizer);
            TouchKit.removeGestureRecognizer(_focuserLongPressRecognizer);
            _focuserCancelerIsEnabled = false;
        }

        #endregion

        /// <summary>
        /// The touch position is ignored. The method always marks this wrapper as processing and
        /// always returns true.
        /// </summary>
        public override bool CheckEligibleInput(Vector3 touchPos)
        {
            IsProcessing = true;
            return IsProcessing;
        }

        /// <summary>
        /// Returns false while either assigned UI wrapper reports that it is processing, so
        /// gestures over UI are not reported. Unassigned wrappers count as not processing.
        /// </summary>
        private bool AllowProcessing()
        {
            if (UIWrapper != null && UIWrapper.IsProcessing)
                return false;
            if (WorldSpaceUIWrapper != null && WorldSpaceUIWrapper.IsProcessing)
                return false;
            return true;
        }

        #endregion
    }
}
