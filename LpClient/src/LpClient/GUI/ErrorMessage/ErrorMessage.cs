using System.Collections;
using System.Collections.Generic;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GUI.ErrorMessage
{
    /// <summary>
    /// A label that stays fully visible for TimeBeforeFade seconds, then fades out and destroys
    /// itself.
    /// </summary>
    public class ErrorMessage : MonoBehaviour
    {
        private float _time;

        /// <summary>
        /// Starts with an empty handler, so calling it never fails even when nobody has subscribed.
        /// </summary>
        public event ErrorMessageEvent OnDestroy = () => { };

        public delegate void ErrorMessageEvent();
        //lets start with fading one Second per second
        public float FadeSpeed = 1f;

        //lets fade after half a second
        public float TimeBeforeFade = 0.5f;

        private UILabel _label;

        private void Awake()
        {
            _label = GetComponent<UILabel>();
        }

        public void SetErrorText(string message)
        {
            _label.text = message;
        }

        private void Update()
        {
            _time += Time.deltaTime;
            if (_time >= TimeBeforeFade)
            {
                // At FadeSpeed 1, a fully opaque label fades out in about one second after the
                // wait.
                _label.alpha -= Time.deltaTime * FadeSpeed;

                if (_label.alpha <= 0)
                {
                    // Listeners run before the object is destroyed, so they can still drop their
                    // reference to it.
                    OnDestroy();
                    Destroy(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Stacks toast messages, pushing earlier ones up by the height of each new one.
    /// </summary>
    public class ToastMessageUi : MonoBehaviour
    {
        private readonly List<ErrorMessage> _errorMessages = new List<ErrorMessage>();

        private readonly Color _defaultColor = new Color(1f, 0.345f, 0.345f);
        public GameObject ErrorMessage;

        //Message seems to begin at origin, offset is the height of the UIRoot divided by the number of pixels you want it to be above the origin
        public float OffsetRatioToUiRootHeight;


        public void SpawnToastMessage(string message)
        {
            SpawnToastMessage(message, _defaultColor);
        }


        public void SpawnToastMessage(string message, Color color)
        {
            //abort if Screen is not active
            if(SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot != null && SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot.gameObject.activeSelf)
                StartCoroutine(SpawnToastMessageCoroutine(message, color));
        }

        private IEnumerator SpawnToastMessageCoroutine(string message, Color color)
        {
            if (SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot != null)
            {
                //              We need to Wait one frame to use NGUI calls

                //Instantiate Game Object
                var go = Instantiate(ErrorMessage);

                //Set the color
                var uiLabel = go.GetComponent<UILabel>();
                uiLabel.color = color;

                //start fading...
                var errorMessage = go.GetComponent<ErrorMessage>();

                //Create empty Message to get correct local position
                errorMessage.SetErrorText(string.Empty);
                    
                //wait for this frame is finished and all computations are done
                yield return null;

                //Compute with offsetRatio local Position of message
                SetMessagePosition(SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot.manualHeight/OffsetRatioToUiRootHeight, errorMessage);

                //Set correct message
                errorMessage.SetErrorText(message);

                //normalize height to amount of pixels 
                var offset = go.GetComponent<UIWidget>().height;

                //Move old ones away from us
                MovePreviousOnes(offset);

                //remember ourselves in list to later move us and past ones
                _errorMessages.Add(errorMessage);
                    
                //Delete reference if we are gone
                errorMessage.OnDestroy += () => { _errorMessages.Remove(errorMessage); };
            }
        }

        private void MovePreviousOnes(int offset)
        {
            foreach (var errorMessage in _errorMessages)
            {
                SetMessagePosition(offset, errorMessage);
            }
        }

        private void SetMessagePosition(float offset, ErrorMessage errorMessage)
        {
            // Entries that are already destroyed are skipped.
            if (errorMessage != null)
            {
                var localPosition = errorMessage.transform.localPosition + new Vector3(0, offset, 0);
                errorMessage.transform.localPosition = localPosition;
            }
        }
    }
}
