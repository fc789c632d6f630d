/*
 * Each frame, turns off the EventSystem on the same GameObject while another UI input path is
 * active. That is while the UIProcessingWrapper reports processing, or, if none was found, while
 * UICamera reports the pointer over UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LpClient;
using LpClient.NewInputSystem.InputProcessingWrapper;

namespace LpClient
{
    public class AutoDisableUIEventSystem : MonoBehaviour
    {
        EventSystem _eventSystem;
        UIProcessingWrapper _UIwrapper;
        bool _lastValueDebug = true;

        void Awake()
        {
            _eventSystem = GetComponent<EventSystem>();
            // Looked up once only. A wrapper created after Awake is not picked up, and UICamera is
            // used instead.
            _UIwrapper = FindObjectOfType<UIProcessingWrapper>();
        }

        void Update()
        {
            if (_eventSystem != null)
            {
                //UIProcessingWrapper found
                if (_UIwrapper != null)
                {
                    _eventSystem.enabled = !_UIwrapper.IsProcessing;
                }
                else
                {
                    _eventSystem.enabled = !UICamera.isOverUI;
                }

                if (_eventSystem.enabled != _lastValueDebug)
                {
                    _lastValueDebug = _eventSystem.enabled;
                }
            }
        }
    }
}
