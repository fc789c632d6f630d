/*
 * Keeps the ordered message list for one chat channel and fills it from a server history request,
 * from messages handed in by a subclass, or from live push events. Subclasses choose the channel
 * name, the target id and whether history is merged with a copy stored on the device. Every load
 * path runs through the same initialization step. That step clears the list, merges with storage
 * when needed, drops two relic raid result types, builds typed messages through ChatMessageFactory
 * and appends them in reversed order. Listeners learn of changes through the three events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.TypeEnums;
using CommonData.EntityCommons;
using LpClient.Network.PhotonEngine;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.Utility.Generic;
using MiniJSON;
using WebSocketSharp;
using Json = MiniJSON.Json;

namespace LpClient.ChatSystem.ChatChannels
{
    public abstract class ChatChannel
    {
        public delegate void ChatChannelEventHandler();

        /// <summary>
        /// Storage key prefixes. Each is joined with ChannelName, so each channel gets its own
        /// stored message list and last-ticks value.
        /// </summary>
        public const string ChatMessagesKeyPrefix = "ChatMessages:";
        public const string LastTicksKeyPrefix = "LastMessageTicks:";

        /// <summary>
        /// Each event starts with an empty delegate, so it is never null and can be raised with no
        /// null check even when nobody has subscribed.
        /// </summary>
        public event ChatChannelEventHandler OnChannelInitialized = delegate { };
        public event ChatChannelEventHandler OnNewMessageAdded = delegate { };
        public event ChatChannelEventHandler OnMessagesUpdated = delegate { };

        /// <summary>
        /// Order matters: index 0 is the first message added. Subclasses may add to it or remove
        /// from it directly.
        /// </summary>
        protected readonly List<ChatMessageBase> ChatMessageList = new List<ChatMessageBase>();
        private readonly ChatPushChannel _chatPushChannel;
        public abstract string ChannelName { get; }
        public abstract Guid TargetId { get; }
        protected abstract bool ShouldPersist { get; }

        protected ChatChannel(ChatPushChannel chatPushChannel)
        {
            _chatPushChannel = chatPushChannel;
        }

        protected void Init(ChatMessageCommon[] chatMessages)
        {
            HandleChatMessageInitialization(chatMessages);
        }

        public ChatMessageBase[] ChatMessages
        {
            // Returns a copy, so a caller changing the array does not change the channel's list.
            get { return ChatMessageList == null ? new ChatMessageBase[]{} : ChatMessageList.ToArray(); }
        }


        protected void HandleChannelSubscribed()
        {
            // Clean up before requesting messages
            ChatMessageList.Clear();

            // The error code is ignored. Whatever message array comes back, null included, goes
            // straight into the initialization step.
            MessageHandler.Instance.SendOperation(new global::Combat.Network.Requests.Chat.GetChatHistoryRequest(ChannelName, null, (errorCode, chatMessages) => HandleChatMessageInitialization(chatMessages)));
        }

        private void HandleChatMessageInitialization(ChatMessageCommon[] chatMessages)
        {
            // Clears the list again because this can also run as the history callback, after
            // messages were added since the subscription.
            ChatMessageList.Clear();
            if(ShouldPersist)
                chatMessages = PersistOnDevice(chatMessages);
            var chatMessageBases = new List<ChatMessageBase>();

            if (chatMessages != null)
            {
                foreach (var chatMessageCommon in chatMessages)
                {
                    // Skips these two relic raid types before the factory sees them. AddMessage
                    // filters the same two types for messages that arrive live.
                    if (chatMessageCommon.MessageType != (int) ChatMessageType.AttackerRelicRaidWon && chatMessageCommon.MessageType != (int) ChatMessageType.DefenderRelicRaidLost)
                    {
                        var chatMessageBase = ChatMessageFactory.Create(chatMessageCommon);
                        chatMessageBases.Add(chatMessageBase);
                    }
                }
            }

            // Raised before any message is added. A listener that reads ChatMessages here gets an
            // empty array.
            OnChannelInitialized();
            // Reverses the array order, so the array's last element becomes index 0. Each
            // AddMessage call then raises OnMessagesUpdated once per message.
            chatMessageBases.Reverse();
            AddMessages(chatMessageBases);
        }

        protected ChatMessageCommon[] PersistOnDevice(ChatMessageCommon[] chatMessages)
        {
            var key = ChatMessagesKeyPrefix + ChannelName;
            var serialized = PersistentData.LoadData<String>(key);
            var loadMessages = new List<ChatMessageCommon>();
            if(chatMessages != null)
                loadMessages.AddRange(chatMessages);
            if (!serialized.IsNullOrEmpty())
            {
                var serializedChatMessages = GetSerialized(serialized);
                if(serializedChatMessages != null)
                    loadMessages.AddRange(serializedChatMessages);
            }

            // Incoming messages come before stored ones, and GroupBy keeps the order in which each
            // key first appears. A duplicate (same PlayerId and Ticks, since Tuple compares by
            // value) therefore keeps the incoming copy. Then only the first 100 are kept. For
            // example, 90 incoming and 40 stored with 10 shared gives 120 unique, so the result is
            // all 90 incoming plus the first 10 stored-only messages.
            loadMessages = loadMessages.GroupBy(c => new Tuple<Guid, string>(c.PlayerId, c.Ticks)).Select(c => c.First()).Take(100).ToList();
            var json = GetSerialized(loadMessages);
            PersistentData.SaveData(key, json);
            if (loadMessages.Any())
            {
                var firstOrDefault = loadMessages.First();
                if (firstOrDefault != null)
                    PersistentData.SaveData(LastTicksKeyPrefix + ChannelName, firstOrDefault.Ticks);
            }
            return loadMessages.ToArray();
        }

        private string GetSerialized(IEnumerable<ChatMessageCommon> chatMessages)
        {
            var loadMessages = new List<Dictionary<string, object>>();
            foreach (var chatMessageCommon in chatMessages)
            {
                // Only these four fields are written, and the reading overload expects exactly
                // these keys. PlayerId is written as a string and read back with new Guid.
                loadMessages.Add(new Dictionary<string, object>
                {
                    {"Message", chatMessageCommon.Message},
                    {"MessageType",chatMessageCommon.MessageType},
                    { "PlayerId", chatMessageCommon.PlayerId.ToString()},
                    {"Ticks",chatMessageCommon.Ticks},
                });
            }
            return JsonHelper.Serialize(loadMessages.ToArray());
        }

        private ChatMessageCommon[] GetSerialized(string json)
        {
            var loadMessages = new List<ChatMessageCommon>();
            var list = Json.Deserialize(json);
            // A failed parse (null) gives an empty array. Entries that are not JSON objects are
            // skipped.
            if (list != null)
                foreach (object o in ((IEnumerable<object>)list))
            {
                var chatMessageCommon = o as Dictionary<string, object>;
                if (chatMessageCommon != null)
                    loadMessages.Add(new ChatMessageCommon
                    {
                        Message = (string)chatMessageCommon["Message"],
                        MessageType = DataFactoryHelper.GetDictonaryInt(chatMessageCommon, "MessageType", 0),
                        PlayerId = new Guid((string)chatMessageCommon["PlayerId"]),
                        Ticks = (string)chatMessageCommon["Ticks"],
                    });
            }
            return loadMessages.ToArray();
        }

        public void Unsubscribe()
        {
            _chatPushChannel.Unsubscribe();
        }

        public void Remove()
        {
            _chatPushChannel.Remove();
        }

        public void SendMessage(string message)
        {
            _chatPushChannel.SendMessage(message);
        }

        protected void AddMessages(IEnumerable<ChatMessageBase> datas)
        {
            foreach (var data in datas)
            {
                AddMessage(data);
            }
        }

        /// <summary>
        /// The base filter drops the two relic raid types. In that case OnMessagesUpdated is not
        /// raised.
        /// </summary>
        public virtual void AddMessage(ChatMessageBase chatMessage)
        {
            if (chatMessage.ChatMessageType != ChatMessageType.AttackerRelicRaidWon && chatMessage.ChatMessageType != ChatMessageType.DefenderRelicRaidLost)
            {
                ChatMessageList.Add(chatMessage);
                OnMessagesUpdated();
            }
        }

        /// <summary>
        /// Raises OnNewMessageAdded after AddMessage returns, whether or not AddMessage kept the
        /// message.
        /// </summary>
        public void AddNewMessage(ChatMessageBase chatMessage)
        {
            AddMessage(chatMessage);
            OnNewMessageAdded();
        }

        /// <summary>
        /// Lets subclasses raise OnMessagesUpdated from their own handlers, since C# only lets the
        /// declaring class raise its events.
        /// </summary>
        protected void FireOnMessagesUpdated()
        {
            OnMessagesUpdated();
        }
    }
}
