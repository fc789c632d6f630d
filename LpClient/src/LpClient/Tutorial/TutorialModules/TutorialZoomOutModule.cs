/*
 * Animates the main camera's orthographic size from its zoom at enable time to targetZoom over
 * zoomOutDuration seconds. Camera gestures are switched off while the animation runs. Update
 * advances elapsed time, eases the change through zoomOutCurve, and disables the module once the
 * time has passed, which turns gestures back on.
 */
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TutorialModules
{
    public class TutorialZoomOutModule : TutorialModule
    {
        public AnimationCurve zoomOutCurve;
        public float targetZoom;
        public float zoomOutDuration;
        private float _startZoom;

        private float _accumulatedDelta;
        private bool _doZoomOut;

        public override void EnableModule()
        {
            base.EnableModule();
            _doZoomOut = true;
            _accumulatedDelta = 0;
            _startZoom = SingletonMonoBehaviourSimple<CameraWrapper>.Instance.GetCurrentZoom();
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.SetCameraGestureHandlerState(false);
        }

        public override void DisableModule()
        {
            base.DisableModule();
            _doZoomOut = false;
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.SetCameraGestureHandlerState(true);
        }

        private void Update()
        {
            if (_doZoomOut)
            {
                _accumulatedDelta += Time.deltaTime;
                // The curve maps elapsed time over duration to a blend factor. For example, start
                // 10, target 20 and a curve value of 0.5 give a size of 15.
                Camera.main.orthographicSize = _startZoom +((targetZoom - _startZoom) * zoomOutCurve.Evaluate(_accumulatedDelta / zoomOutDuration));

                // Stops only when elapsed time is strictly greater than the duration, so the last
                // frame evaluates the curve slightly past 1.
                if (_accumulatedDelta > zoomOutDuration)
                {
                    DisableModule();
                }
            }
        }
    }
}
