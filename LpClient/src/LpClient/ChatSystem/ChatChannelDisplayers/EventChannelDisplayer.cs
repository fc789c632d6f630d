/*
 * Shows the event chat channel together with a bubble that holds the latest message and hides
 * itself after BubbleVisibleTimeSeconds. Awake caches the bubble's label, sets the localized
 * header and hides the bubble. Each new message shows the bubble and restarts the hide timer.
 */
using System.Collections;
using LpClient.ChatSystem.ChatChannels;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.ChatSystem.ChatChannelDisplayers
{
    public class EventChannelDisplayer : ChatChannelDisplayer
    {
        public UILabel EventChatHeader;
        public GameObject EventChatBubble;
        public float BubbleVisibleTimeSeconds = 3f;

        private UILabel _label;

        private void Awake()
        {
            // The label is fetched before the bubble is deactivated below, because
            // GetComponentInChildren without includeInactive skips inactive objects.
            _label = EventChatBubble.GetComponentInChildren<UILabel>();

            EventChatHeader.text = LocalizationManager.Instance.UITexts.EventChatHeader;

            EventChatBubble.SetActive(false);
        }

        protected override void ShowLastMessage(ChatMessageBase chatMessage)
        {
            base.ShowLastMessage(chatMessage);

            EventChatBubble.SetActive(true);
            _label.text = chatMessage.Name + ": " + chatMessage.Message;

            // Stopping all coroutines cancels the previous hide timer. With 3 seconds, messages at
            // 0 s and 2 s keep the bubble visible until 5 s.
            StopAllCoroutines();
            StartCoroutine(WaitAndHideBubble());
        }

        private IEnumerator WaitAndHideBubble()
        {
            yield return new WaitForSeconds(BubbleVisibleTimeSeconds);

            EventChatBubble.SetActive(false);
        }

        public override ChannelType ChannelType
        {
            get
            {
                return ChannelType.Event;
            }
        }
    }
}
