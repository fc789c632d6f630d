/*
 * Opens the chat panel, or widens it if it is already open, when a rightward swipe starts in a
 * strip at the left edge of the screen, vertically centered. Start registers the recognizer with
 * TouchKit only when a TouchKit instance exists. The detection area is worked out once, at
 * registration.
 */
using System;
using LpClient.NewInputSystem.InputProcessingWrapper;
using LpClient.UIRevamped;
using UnityEngine;

namespace LpClient.ChatSystem
{
    public class ChatSwipeHandler : MonoBehaviour
    {
        private TKSwipeRecognizer _swipeRecoginzer;
        public UIProcessingWrapper UIWrapper;
        public ChatToggleButton ToggleHandler;
        public Camera UICamera;

        private float _worldVerticalLength;
        private float _worldHorizontalLength;

        private void Start()
        {
            // Falls back to the first Camera found under the root transform when none is assigned
            // in the inspector.
            if (UICamera == null)
                UICamera = transform.root.GetComponentInChildren<Camera>();

            if (TouchKit.instance != null)
            {
                AttachRecognizers();
            }
        }

        private void AttachRecognizers()
        {
            _swipeRecoginzer = new TKSwipeRecognizer();
            // The detection area is the toggle button's sprite size plus 10 units of padding on
            // each axis. It is anchored at x = 0 and centered on half the screen height. For
            // example, with a 1080-high screen and a 60x100 sprite it is 70x110, from y = 540 - 55
            // = 485 to 595.
            var width = ToggleHandler.GetComponent<UISprite>().width + 10f;
            var height = ToggleHandler.GetComponent<UISprite>().height + 10f;
            var startX = 0;
            var startY = (Screen.height / 2) - height / 2;

            var detectionRect = new Rect(startX, startY, width, height);

            _swipeRecoginzer.gestureRecognizedEvent += recognizer => {
                // The swipe is handled when no UI wrapper is assigned, or when the wrapper reports
                // IsProcessing.
                if (UIWrapper == null || UIWrapper.IsProcessing)
                {
                    if (recognizer.completedSwipeDirection == TKSwipeDirection.Right && detectionRect.Contains(recognizer.startPoint))
                    {
                        // A second qualifying swipe while the chat is showing switches to the
                        // extended chat instead of closing it.
                        if (ToggleHandler.IsChatShowing)
                            ToggleHandler.SetExtendedChat(true);
                        else
                            ToggleHandler.SetChat(true);
                    }
                }
            };

            TouchKit.addGestureRecognizer( _swipeRecoginzer );
        }
    }
}
