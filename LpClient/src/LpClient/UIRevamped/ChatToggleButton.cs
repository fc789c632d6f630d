using LpClient.ChatSystem;
using LpClient.Metrics;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped
{
    /// <summary>
    /// Slides the chat container in and out with an NGUI TweenPosition, and keeps a blocking
    /// collider in step with the open state.
    /// </summary>
    public class ChatToggleButton : MonoBehaviour
    {
        /// <summary>
        /// Set on enable, so it refers to whichever instance was enabled most recently; it is not
        /// cleared on disable.
        /// </summary>
        public static ChatToggleButton CurrentActiveChatToggleButton;

        private float _tweanDistance;

        public float border = 50;
        public float border2 = 20;

        public Transform ChatClientContainer;
        public Transform DisableChatCollider;
        public Transform ChatLogContainer;
        public Transform ExtendedChatContainer;
        
        [Header("Sub Panels")]
        public Transform PrivateChatChannelPanel;

        private bool _isChatShowing = false;
        public bool IsChatShowing
        {
            get { return _isChatShowing; }
            set { _isChatShowing = value; }
        }

        [HideInInspector]
        public bool IsExtendedChatEnabled = false;
        
        public float tweenDuration = 0.5f;

        private Vector3 _originalPosition;

        private TweenPosition __tweener;

        /// <summary>
        /// Looked up lazily and cached; it stays null while ChatClientContainer is unassigned, and
        /// ToggleChat would then throw.
        /// </summary>
        private TweenPosition _tweener
        {
            get
            {
                if (__tweener == null && ChatClientContainer != null)
                {
                    __tweener = ChatClientContainer.GetComponent<TweenPosition>();
                }

                return __tweener;
            }
        }

        void Awake()
        {//reset alpha so ui is in a predefined state
            UIWidget panelWidget = ChatLogContainer.GetComponent<UIWidget>();
            panelWidget.alpha = 0f;
        }
        void OnEnable()
        {
            CurrentActiveChatToggleButton = this;
        }
        void OnDisable()
        {
            // Stops a running slide so that it does not resume mid-way when the object is enabled
            // again.
            if (_tweener != null)
            {
                _tweener.enabled = false;
            }
            
            DisableChatCollider.SetState(false);
        }

        public void ToggleChat()
        {
            // Opening records an access time and closing logs the time spent, so the metric calls
            // must stay paired with the state flip below.
            if (!IsChatShowing)
            {
                LpClient.Metrics.TimeSpentMetric.SetAccessDate("chat");
            }
            else
            {
                LpClient.Metrics.TimeSpentMetric.LogUiTimeSpent("chat");
            }
            
            if (!IsChatShowing)
            {
                // The log is made visible before the slide, because its width sets the slide
                // distance.
                UIWidget panelWidget = ChatLogContainer.GetComponent<UIWidget>();
                panelWidget.alpha = 1f;
                
                float width = panelWidget.width;
                
                // Example: a width of 300 with border 50 moves the container 350 units to the
                // right.
                float localOffset = width+border;

                // The start point is taken afresh on every open unless a slide is still running,
                // in which case the slide simply turns around.
                if (!_tweener.enabled)
                {
                    _tweener.from = ChatClientContainer.localPosition;
                    _tweener.to = ChatClientContainer.localPosition + new Vector3(localOffset, 0, 0);
                }
                IsChatShowing = true;
                _tweener.PlayForward();
            }
            else
            {
                // Closing reverses toward a start point one open offset, and the extended offset
                // while extended, back from the current end point.
                IsChatShowing = false;
                _tweener.from = _tweener.to - new Vector3(ChatLogContainer.GetComponent<UIWidget>().width + border
                    + (IsExtendedChatEnabled ? ExtendedChatContainer.GetComponent<UIWidget>().width + border2 : 0), 0, 0);
                _tweener.PlayReverse();
            }

            if (!IsChatShowing)
            {
                PrivateChatChannelPanel.SetState(false);
            }

            // The collider is updated only after the slide plus 0.1 seconds, so it changes state
            // once the movement has ended.
            Invoke("ToggleDisableCollider", tweenDuration + 0.1f);
        }

        /// <summary>
        /// Expected to be wired as the tween's finish callback; it hides the log only after a
        /// close, so the fade happens once the panel is off screen.
        /// </summary>
        public void OnTweenFinished()
        {
            if (!IsChatShowing)
            {//reset alpha so ui is in a predefined state
                UIWidget panelWidget = ChatLogContainer.GetComponent<UIWidget>();
                panelWidget.alpha = 0f;
            }
        }
        
        /// <summary>
        /// Because tween position doesn't work correctly when disable we need a function to toggle normally while disabled
        /// </summary>
        /// <param name="status">for which status we want to toggle</param>
        public void SetChat(bool status)
        {
            if (status != IsChatShowing) {
                ToggleChat();
            }
        }

        /// <summary>
        /// The direction comes from the flag before it is flipped: enabling moves right by width
        /// plus border2, and disabling moves back left by the same amount.
        /// </summary>
        public void ToggleExtendedChat()
        {
            float width = ExtendedChatContainer.GetComponent<UIWidget>().width;
            float localOffset = width + border2;
            localOffset = IsExtendedChatEnabled ? -localOffset : localOffset;
            
            IsExtendedChatEnabled = !IsExtendedChatEnabled;
            // The feed shows while extended; it reads its lists each time it is shown.
            ExtendedChatContainer.SetState(IsExtendedChatEnabled);
            
            // Each call starts a new tween from the current position, so toggling mid-slide shifts
            // the final resting point.
            TweenPosition.Begin(ChatClientContainer.gameObject, tweenDuration, ChatClientContainer.localPosition +
                                                                               new Vector3(localOffset, 0, 0), false);
        }
        
        public void SetExtendedChat(bool status)
        {
            if (status != IsExtendedChatEnabled) {
                ToggleExtendedChat();
            }
        }

        public void ToggleDisableCollider()
        {
            DisableChatCollider.SetState(IsChatShowing);
        }

    }
}
