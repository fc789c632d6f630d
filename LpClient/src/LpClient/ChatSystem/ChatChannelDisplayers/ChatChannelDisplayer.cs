/*
 * Base for chat channel panels. It binds to one chat channel, redraws the channel's messages in
 * reverse stored order whenever the channel reports a change, and sends what the player types.
 * Initialize subscribes UpdateChannel and UpdateNewMessage to the channel's events. Start and
 * OnEnable redraw, OnDisable empties the entries, and OnDestroy unsubscribes. Each redraw shows up
 * to 100 messages at once and feeds the rest in one per frame from a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Constants;
using Common.Logic;
using Common.NetworkCodes;
using Common.TextFilters;
using LpClient.ChatSystem.ChatEvents;
using LpClient.GameEvents;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Network;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.ChatSystem.ChatChannelDisplayers
{
    public abstract class ChatChannelDisplayer : MonoBehaviour, IChatChannelDisplayer
    {
        public enum LogDirection
        {
            TopDown,
            BottomUp
        }

        public UILabel HeaderLabel;
        public LogDirection Direction;
        public UILabel ChatInputLabel;
        public AbstractCollectionEntries EntriesDisplayer;
        public Transform ChatChannelContainer;
        public UIScrollView ScrollView;

        /// <summary>
        /// Reads from the UIInput but writes both the input and the label text, keeping the two
        /// equal.
        /// </summary>
        public string InputText
        {
            get { return ChatInputLabel.GetComponent<UIInput>().value; }
            set
            {
                UIInput tempUi = ChatInputLabel.GetComponent<UIInput>();

                ChatInputLabel.text = value;
                tempUi.value = value;
            }
        }

        public abstract ChatChannels.ChannelType ChannelType { get; }
        protected ChatChannels.ChatChannel ChatChannel;

        #region Trigger methods

        /// <summary>
        /// With no displayer assigned, the first one found among the children is used. When a
        /// UIInput is present, its length is capped at the configured maximum message length.
        /// </summary>
        private void Awake()
        {
            if (EntriesDisplayer == null)
            {
                EntriesDisplayer = GetComponentInChildren<AbstractCollectionEntries>();
            }

            int messageCharMax = Conf.Instance.StringLengthConstant.ChatMessageMaxLength;
            UIInput chatInput = ChatInputLabel.GetComponent<UIInput>();
            if (chatInput != null)
            {
                chatInput.characterLimit = messageCharMax;
            }
        }

        private void Start()
        {
            ScrollView.ResetPosition();
            UpdateChannel();
        }

        private void OnEnable()
        {
            ScrollView.ResetPosition();
            UpdateChannel();
        }

        /// <summary>
        /// Entries are dropped while the panel is hidden; OnEnable rebuilds them from the channel.
        /// </summary>
        private void OnDisable()
        {
            EntriesDisplayer.ClearEntries();
        }

        #endregion

        #region Normal methods

        public void Initialize(ChatChannels.ChatChannel chatChannel)
        {
            // Passing the channel already bound does nothing, so its handlers are not added a
            // second time.
            if (ChatChannel != chatChannel)
            {
                ChatChannel = chatChannel;
                ChatChannel.OnMessagesUpdated += UpdateChannel;
                ChatChannel.OnNewMessageAdded += UpdateNewMessage;
                InitializeDisplay();
                UpdateChannel();
            }
        }

        /// <summary>
        /// Detaching the handlers stops the channel from calling into a destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            if (ChatChannel != null)
            {
                ChatChannel.OnMessagesUpdated -= UpdateChannel;
                ChatChannel.OnNewMessageAdded -= UpdateNewMessage;
                ChatChannel = null;
            }
        }

        protected virtual void InitializeDisplay()
        {
            this.ChatInputLabel.text = LocalizationManager.Instance.UITexts.ChatInputInitialText;
        }

        /// <summary>
        /// Index 0 of the reversed copy is the last entry of ChatMessages, so an empty channel
        /// would make that index throw. ShowLastMessage does nothing unless a subclass overrides
        /// it.
        /// </summary>
        private void UpdateNewMessage()
        {
            var allMessages = ChatChannel.ChatMessages.ToList();
            allMessages.Reverse();

            ShowLastMessage(allMessages[0]);
        }

        protected virtual void UpdateChannel()
        {
            ChatChannelContainer.SetState(true);
            UpdateMessages();
        }

        /// <summary>
        /// Works on a reversed copy. Its first 100 items are drawn in one DisplayCollection call
        /// and removed from the copy, and DisplayMessageAsync appends the rest one per frame; with
        /// 250 messages, 100 appear at once and 150 over the next 150 frames.
        /// </summary>
        protected void UpdateMessages()
        {
            if (ChatChannel != null)
            {
                var allMessages = ChatChannel.ChatMessages.ToList();
                allMessages.Reverse();

                List<ChatMessageBase> asyncMessages = allMessages.GetRange(0, Mathf.Min(allMessages.Count, 100));
                foreach (ChatMessageBase message in asyncMessages)
                {
                    allMessages.Remove(message);
                }

                // Stops any feed still running from an earlier redraw, so it cannot keep appending
                // after the new collection is drawn.
                StopAllCoroutines();
                // Unity cannot start coroutines on an inactive object, so an inactive panel draws
                // nothing here and relies on OnEnable to redraw.
                if (EntriesDisplayer != null && gameObject.activeInHierarchy)
                {
                    EntriesDisplayer.DisplayCollection(asyncMessages);
                    StartCoroutine(DisplayMessageAsync(allMessages));

                    ChatMessageBase latestMessage = asyncMessages.FirstOrDefault();
                    // If the newest message shown is the player's own, the scroll view is reset;
                    // otherwise its position is only updated.
                    if (latestMessage != null && latestMessage.PlayerId == ClientCache.OwnPlayer.Id)
                    {
                        ScrollView.ResetPosition();
                    }
                    else
                    {
                        ScrollView.UpdatePosition();
                    }
                }
            }
        }

        protected IEnumerator DisplayMessageAsync(IEnumerable<ChatMessageBase> messages)
        {
            if (EntriesDisplayer != null)
            {
                foreach (ChatMessageBase message in messages)
                {
                    EntriesDisplayer.DisplayAdditional(message);
                    yield return null;
                }
            }
        }

        protected virtual void ShowLastMessage(ChatMessageBase chatMessage)
        {
        }

        /// <summary>
        /// Emojis are stripped before validation. Valid text then has new lines removed and is
        /// cleaned by the language's filter, then shown locally and sent. Invalid text is not sent,
        /// but the input is cleared either way.
        /// </summary>
        public virtual void SendChat()
        {
            ChatFilter chatFilter = FilterFactory.Instance.CreateChatFilter(LocalizationManager.GetSelectedLanguage());
            InputText = InputNewLineSubmit.RemoveEmojis(InputText);
            bool checkValid = chatFilter.CheckIfValid(InputText);
            
            if (checkValid)
            {
                // Remove new lines!
                InputText = InputNewLineSubmit.RemoveNewLine(InputText);
                InputText = chatFilter.CleanMessage(InputText);

                ChatPushMessageAdapter message = new ChatPushMessageAdapter
                {
                    Message = InputText,
                    Name = ClientCache.OwnPlayer.Name,
                    Timestamp = ServerTime.UtcNow,
                    PlayerId = ClientCache.OwnPlayer.Id
                };

                // We don't even wait for server's respond.
                ChatChannel.AddMessage(message);


                //Then we send the actual message to the server.
                SendChatEvent sendChatEvent = new SendChatEvent(this.ChannelType, this.ChatChannel.ChannelName,
                    InputText,
                    (result) =>
                    {
                    }, (error, slot) =>
                    {
                    });

                // The send event's success and error callbacks are empty, so no result of the send
                // is acted on here.
                GameEvents.Events.Fire(sendChatEvent);
                ChatChannel.SendMessage(sendChatEvent.Message);
            }

            // Clears the UIInput directly and then through InputText, so the label text is reset
            // too.
            ChatInputLabel.GetComponent<UIInput>().value = string.Empty;
            InputText = string.Empty;
        }

        #endregion
    }
}
