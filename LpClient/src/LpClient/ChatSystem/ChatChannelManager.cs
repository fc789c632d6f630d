/*
 * Keeps a lazily created singleton list of chat channels and links each channel to the displayer
 * registered for its type. Global and alliance channels are set up from server data or with
 * defaults, and friend and event channels are set up on request. Every lookup reuses a channel
 * with the same TargetId before creating a new one through PushChannelContainer. An
 * AllianceChatNotificationController follows the current alliance channel; it is rebuilt when that
 * channel changes and exists only while both a notification manager and an alliance channel are
 * present. Dispose drops the singleton, so the next Instance access starts with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logic;
using CommonData.EntityCommons;
using LpClient.ChatSystem.ChatChannelDisplayers;
using LpClient.ChatSystem.ChatChannels;
using LpClient.ChatSystem.FriendList;
using LpClient.GameEvents;
using LpClient.Logging;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.UIRevamped;
using UnityEngine;
using Common;

namespace LpClient.ChatSystem
{
    public class ChatChannelManager : IChatChannelManager, IDisposable
    {
        /// <summary>
        /// Channels of every type share this list and are matched on TargetId alone; the global
        /// channel uses Guid.Empty.
        /// </summary>
        private readonly List<ChatChannel> _chatChannels = new List<ChatChannel>();
        
        private static ChatChannelManager _instance;
        /// <summary>
        /// Stays null until InitializeDisplayers is called; until then GetDisplayer returns null,
        /// and channels are created without being shown.
        /// </summary>
        private IChatChannelDisplayer[] _channelDisplayers;
		private string _globalChannelName;

        private ChatToggleButtonNotification _chatNotificationManager;
        private AllianceChatNotificationController _allianceNotificationController;

        private ChatChannelManager()
        {
        }


        public static ChatChannelManager Instance
        {
            // Created on first access; after Dispose clears the field, the next access creates a
            // new manager.
            get { return _instance ?? (_instance = new ChatChannelManager()); }
        }

        public void SetNotificationManager(ChatToggleButtonNotification chatNotificationManager)
        {
            _chatNotificationManager = chatNotificationManager;

            //create notification manager controller
            AllianceChatChannel allianceChannel = GetAllianceChannel();
            // The controller is built here only if an alliance channel already exists; otherwise
            // ClearAllianceChannel builds it once one does.
            if (allianceChannel != null && _chatNotificationManager != null)
            {
                _allianceNotificationController = new AllianceChatNotificationController(allianceChannel,
                                                                                         _chatNotificationManager);
            }
        }

        public void InitializeDisplayers(params IChatChannelDisplayer[] channelDisplayers)
        {
            _channelDisplayers = channelDisplayers;

            // Runs without server data, so existing channels are reused and handed to the new
            // displayers.
            InitializeChannels();
        }

        public void InitializeChannels()
        {
            // The short InitializeChannel overload has no Global case. This call only succeeds
            // after InitializeGlobalChat(channelData) has added a channel with Guid.Empty;
            // otherwise it throws ArgumentOutOfRangeException.
            InitializeGlobalChat();
            InitializeAllianceChannel();
        }

	    public void InitializeChannels(ChatDataCommon chatDataCommon)
		{
		    InitializeGlobalChat(chatDataCommon.GlobalChatChannelData);
		    InitializeAllianceChannel(chatDataCommon.ChatChannelDatas);
		}

	    public void InitializeGlobalChat(GlobalChatChannelDataCommon channelData)
	    {
	        ChatMessageCommon[] messages = null;
	        if (channelData.SerializedMessages != null)
	        {
                // Each serialized entry is deserialized to a ChatMessageCommon; when
                // SerializedMessages is null, messages stays null and null is passed on.
                messages = channelData.SerializedMessages.Select(Common.SerializationMethods.Deserialize<ChatMessageCommon>).ToArray();
            }

		    // Must be stored before InitializeChannel, which reads _globalChannelName to request
		    // the global push channel.
		    _globalChannelName = channelData.ChannelName;
            InitializeChannel(ChannelType.Global, Guid.Empty, messages , string.Empty);
	    }

		public void InitializeGlobalChat()
		{
			InitializeChannel(ChannelType.Global, Guid.Empty);
		}

        public void InitializeAllianceChannel(ChatChannelDataCommon[] chatChannelDatas = null)
        {
            Guid allianceId = ClientCache.OwnPlayer.AllianceId;
            bool isInAlliance = (allianceId != Guid.Empty);
            if (isInAlliance)
            {
                if (chatChannelDatas != null)
                {
                    ChatChannelDataCommon chatChannelData =
                        chatChannelDatas.FirstOrDefault(c => c.TargetId == allianceId);
                    if (chatChannelData != null)
                    {
                        InitializeChannel(ChannelType.Alliance, allianceId, chatChannelData.Messages,
                            chatChannelData.Auth);
                    }
                    else
	                {
                        InitializeChannel(ChannelType.Alliance, allianceId);
	                }
                }
                else
                {
                    InitializeChannel(ChannelType.Alliance, allianceId);
                }
            }
            // Runs whether or not the player is in an alliance. Example: after moving from
            // alliance A to B, the list holds A's channel and the newly added B channel; the
            // predicate matches A, which is removed and unsubscribed.
            ClearAllianceChannel(isInAlliance);

            IChatChannelDisplayer allianceChannelDisplayer = GetDisplayer(ChannelType.Alliance);
            if (allianceChannelDisplayer != null)
            {
                ((AllianceChannelDisplayer) allianceChannelDisplayer).SetIsInAlliance(isInAlliance);
            }
        }

	    public void ClearAllianceChannel(bool isInAlliance = false)
	    {
            // Outside an alliance any alliance channel matches; inside one, only a channel for a
            // different alliance id matches. FirstOrDefault removes at most one channel per call.
            ChatChannel chatChannel = _chatChannels.FirstOrDefault(c => c is AllianceChatChannel &&
                (isInAlliance == false || c.TargetId != ClientCache.OwnPlayer.AllianceId));
            if (chatChannel != null)
            {
                _chatChannels.Remove(chatChannel);
                chatChannel.Unsubscribe();
            }

            //create new one if in alliance or remove the notification comments
            if (_allianceNotificationController != null)
            {
                _allianceNotificationController.Reset();
            }

            // The controller follows the first alliance channel left in the list, or becomes null
            // when none remains or no notification manager is set.
            AllianceChatChannel allianceChannel = GetAllianceChannel();
            if (allianceChannel != null && _chatNotificationManager != null)
            {
                _allianceNotificationController = new AllianceChatNotificationController(allianceChannel,
                                                                                         _chatNotificationManager);
            }
            else
            {
                _allianceNotificationController = null;
            }
	    }


        public void DebugResetAllianceNotificationSeenTime()
        {
            if (_allianceNotificationController != null)
            {
                _allianceNotificationController.ResetSeenTime();
            }
        }

        public void InititializeEventChatChannel(Guid instanceId, Action callBack)
        {
            // Event channels are keyed by instance id. callBack runs when a new channel raises
            // OnChannelInitialized, or at once if a channel with that id already exists.
            InitializeChannel(ChannelType.Event, instanceId, callBack);
        }

        public FriendChatChannel GetFriendChannel(Guid playerId, Guid friendId, string friendName, bool isInitialized, ChatMessageCommon[] chatMessages = null, string auth = "")
        {
            // The cast requires any channel stored under friendId to be a FriendChatChannel, or it
            // throws InvalidCastException.
            var chatChannel = (FriendChatChannel)_chatChannels.FirstOrDefault(c => c.TargetId == friendId);

            if (chatChannel == null)
            {
                // Only a new channel uses auth and chatMessages; when a channel already exists,
                // both arguments are ignored.
                var pushChannel = PushChannelContainer.Instance.GetFriendPushChannel(playerId, friendId, auth);

                chatChannel = new FriendChatChannel(pushChannel, playerId, friendId, friendName, isInitialized, chatMessages);
                _chatChannels.Add(chatChannel);
            }

            return chatChannel;
        }

        public void DisplayFriendChannel(Guid playerId, Friend friend)
        {
            // Passes isInitialized false and no messages, so a newly created friend channel starts
            // uninitialized; an existing one is reused unchanged.
            var chatChannel = GetFriendChannel(playerId, friend.Id, friend.Name, false, null);


            var channelDisplayer = GetDisplayer(ChannelType.Friend);
            if (channelDisplayer != null)
            {
                channelDisplayer.Initialize(chatChannel);
            }
        }
        /// <summary>
        /// Returns the first AllianceChatChannel in list order, or null.
        /// </summary>
        private AllianceChatChannel GetAllianceChannel()
        {
            foreach (ChatChannel cc in _chatChannels)
            {
                if (cc is AllianceChatChannel)
                {
                    return (AllianceChatChannel)cc;
                }
            }
            return null;
        }


        /// <summary>
        /// Overload used with server data; it is the only one that can create a global channel, and
        /// the alliance channels it creates are marked initialized.
        /// </summary>
        private void InitializeChannel(ChannelType channelType, Guid targetId,
            ChatMessageCommon[] chatMessages, string auth, Action callBack = null)
        {
            IChatChannelDisplayer channelDisplayer = GetDisplayer(channelType);


            // A channel found by id is reused without checking its type against channelType.
            ChatChannel chatChannel = _chatChannels.FirstOrDefault(c => c.TargetId == targetId);

            if (chatChannel == null)
            {
                switch (channelType)
                {
                    case ChannelType.Global:
                        // Relies on _globalChannelName having been set by
                        // InitializeGlobalChat(channelData).
                        var globalPushChannel = PushChannelContainer.Instance.GetGlobalPushChannel(_globalChannelName);
                        chatChannel = new GlobalChatChannel(globalPushChannel, _globalChannelName, chatMessages);
                        break;

                    case ChannelType.Alliance:
                        var alliancePushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(targetId, auth);
                        chatChannel = new AllianceChatChannel(alliancePushChannel, targetId, true, chatMessages);
                        break;

                    case ChannelType.Event:
                        var pushChannel = PushChannelContainer.Instance.GetEventInstancePrivateChannel(targetId);
                        chatChannel = new EventChatChannel(pushChannel, targetId);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("channelType", channelType, null);
                }

                // For a new channel, callBack waits until the channel reports it is initialized.
                chatChannel.OnChannelInitialized += () =>
                                                    {
                                                        if (callBack != null)
                                                        {
                                                            callBack();
                                                        }
                                                    };

                _chatChannels.Add(chatChannel);
            }
            else
            {
                // A reused channel runs callBack at once instead of waiting for
                // OnChannelInitialized.
                if (callBack != null)
                {
                    callBack();
                }
            }

            // The displayer receives the channel whether it is new or reused.
            if (channelDisplayer != null)
            {
                channelDisplayer.Initialize(chatChannel);
            }

        }

        /// <summary>
        /// Default overload: empty auth, no messages and isInitialized false; it has no Global
        /// case.
        /// </summary>
        private void InitializeChannel(ChannelType channelType, Guid targetId, Action callBack = null)
        {
            IChatChannelDisplayer channelDisplayer = GetDisplayer(channelType);

            ChatChannel chatChannel = _chatChannels.FirstOrDefault(c => c.TargetId == targetId);

            if (chatChannel == null)
            {
                switch (channelType)
                {
                    case ChannelType.Alliance:
                        var alliancePushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(targetId, string.Empty);
                        // Passing false makes the alliance channel call HandleChannelSubscribed
                        // once its push channel is subscribed.
                        chatChannel = new AllianceChatChannel(alliancePushChannel, targetId, false);
                        break;

                    case ChannelType.Event:
                        var eventInstancePrivatePushChannel = PushChannelContainer.Instance.GetEventInstancePrivateChannel(targetId);
                        chatChannel = new EventChatChannel(eventInstancePrivatePushChannel, targetId);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("channelType", channelType, null);
                }

                chatChannel.OnChannelInitialized += () =>
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                };

                _chatChannels.Add(chatChannel);
            }
            else
            {
                if (callBack != null)
                {
                    callBack();
                }
            }

            if (channelDisplayer != null)
            {
                channelDisplayer.Initialize(chatChannel);
            }

        }

        private IChatChannelDisplayer GetDisplayer(ChannelType channelType)
        {
            if (_channelDisplayers == null) return null;
            return _channelDisplayers.FirstOrDefault(c => c.ChannelType == channelType);
        }

        public void Dispose()
        {
            // Only the static reference is cleared; the channel list and its subscriptions are
            // left as they are.
            _instance = null;
        }
    }
}
