using System.Collections;
using System;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using LpClient.UIRevamped.EventInfo;
using UnityEngine;

namespace LpClient.GUI.Toast
{
    /// <summary>
    /// An NGUI toast that is anchored to the current UI root, slides from StartingPosition to
    /// EndingPosition, waits, then slides back while fading and destroys itself.
    /// </summary>
    public class ToastNotification : PopupExtraInfo, IToast
    {
        public float VisibleTime;
        public float FlyInSpeed;
        public float FadeSpeed;
        public int StartingPosition;
        public int EndingPosition;

        /// <summary>
        /// Called once when the toast goes away, so its owner can drop it from its stack.
        /// </summary>
        private Action _onToastDestroy;
        private bool _isDestroyed;

        /// <summary>
        /// Sets position to new UI Root and shows the toast with an animation sequence.
        /// </summary>
        /// <param name="onToastDestroy">Callback when toast is destroyed, to handle stack.</param>
        public void ShowToast(Action onToastDestroy = null)
        {
            _onToastDestroy = onToastDestroy;

            // We set the new position after being (fully) attached on the new UIRoot.
            SingletonMonoBehaviourSimple<UiSpawner>.Instance.AttachUiToCurrentUiRoot(gameObject, true,
                () =>
                {
                    var toastWidget = GetComponent<UIWidget>();
                    toastWidget.SetAnchor(SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot.gameObject);
                    toastWidget.bottomAnchor.absolute = StartingPosition;
                    StartCoroutine(FlyIn());
                }
            );
        }

        public void SetTextColor(Color color)
        {
            Message.color = color;
        }

        public void SetOffset(Vector3 offset)
        {
            transform.localPosition += offset;
        }

        public void SetParent(Transform parent)
        {
            transform.parent = parent;
        }

        IEnumerator FlyIn()
        {
            UIWidget toastWidget = GetComponent<UIWidget>();

            float progress = 0;
            while (progress < 1f)
            {
                // Progress goes up by a fixed amount per frame, so the slide takes frames, not
                // seconds: 0.05 needs 20 frames.
                progress += FlyInSpeed;
                toastWidget.bottomAnchor.absolute = (int) Mathf.Lerp(StartingPosition, EndingPosition, progress);
                yield return null;
            }
            yield return StartCoroutine(FadeOut());
        }

        IEnumerator FadeOut()
        {
            yield return new WaitForSeconds(VisibleTime);
            UIWidget toastWidget = GetComponent<UIWidget>();
            toastWidget.alpha = 1f;

            float progress = 0;
            while (progress < 1f)
            {
                // The exit uses FlyInSpeed, so sliding out takes the same number of frames as
                // sliding in.
                progress += FlyInSpeed;
                toastWidget.bottomAnchor.absolute = (int) Mathf.Lerp(EndingPosition, StartingPosition, progress);
                // Alpha drops by FadeSpeed each frame, so with fast movement and slow fading the
                // toast may still be partly visible when destroyed.
                toastWidget.alpha -= FadeSpeed;
                yield return null;
            }
            DestroyToast();
        }

        void DestroyToast()
        {
            // If toast was destroyed (due to UI Root change), we must not destroy again.
            // We must also make sure we call for onDestroy action only once.
            if(_isDestroyed)
                return;

            // Set before Destroy, since Destroy causes OnDisable, which runs this method again.
            _isDestroyed = true;
            Destroy(gameObject);
            if(_onToastDestroy != null)
                _onToastDestroy();
        }

        // We must make sure action in destroy callback is called once.
        // Excluding when toast antirely fades out (nothing happens thanks to early return).
        // This is needed in case UIRoot on toast is destroyed (by level switches), ensuring removal from the stack.
        void OnDisable()
        {
            DestroyToast();
        }
    }
}
