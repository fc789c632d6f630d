using System.Collections;
using System;
using UnityEngine;

namespace LpClient.GUI.Toast
{
    /// <summary>
    /// A Unity UI toast that moves from StartingPosition to MiddlePosition, waits, moves to
    /// EndingPosition while fading, then destroys itself.
    /// </summary>
    public class ToastWorldSpace : MonoBehaviour, IToast
    {
        public UnityEngine.UI.Text Message;
        public float VisibleTime;
        public float FlyInSpeed;
        public float FadeSpeed;
        public Vector3 StartingPosition;
        public Vector3 MiddlePosition;
        public Vector3 EndingPosition;

        private Action _onToastDestroy;
        private bool _isDestroyed;

        public void SetMessage(string message)
        {
            Message.text = message;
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

        /// <summary>
        /// Sets position to new UI Root and shows the toast with an animation sequence.
        /// </summary>
        /// <param name="onToastDestroy">Callback when toast is destroyed, to handle stack.</param>
        public void ShowToast(Action onToastDestroy = null)
        {
            _onToastDestroy = onToastDestroy;
            gameObject.SetActive(true);

            // Coroutines can't run on an inactive object, so an inactive parent means the toast
            // cannot play.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(FlyIn());
            }
            // Since this component gets disabled, we should destroy... or call for destruction/remove from list.
            else if (_onToastDestroy != null)
            {
                // In this branch the toast is destroyed and the owner's callback runs once,
                // through DestroyToast.
                DestroyToast();
            }
            else 
            {
                DestroyToast();
            }
        }

        IEnumerator FlyIn()
        {
            // Fading to zero over no time first makes every show start from fully transparent.
            Message.CrossFadeAlpha(0f, 0f, true);
            Message.CrossFadeAlpha(1, 1f, true);

            float progress = 0;
            while (progress < 1f)
            {
                // Progress per frame, so the move speed depends on the frame rate.
                progress += FlyInSpeed;
                transform.localPosition = Vector3.Lerp(StartingPosition, MiddlePosition, progress);
                yield return null;
            }
            yield return StartCoroutine(FadeOut());
        }

        IEnumerator FadeOut()
        {
            yield return new WaitForSeconds(VisibleTime);
            Message.CrossFadeAlpha(0f, 1f, true);

            float progress = 0;
            while (progress < 1f)
            {
                progress += FlyInSpeed;
                transform.localPosition = Vector3.Lerp(MiddlePosition, EndingPosition, progress);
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

            // The flag is set before Destroy because Destroy causes OnDisable, which runs this
            // method again.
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
