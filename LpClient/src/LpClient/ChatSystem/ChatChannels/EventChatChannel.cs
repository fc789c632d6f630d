/*
 * Chat channel bound to one event instance. It is named from the instance id, is never stored on
 * the device, and gets its history from the server.
 */
using System;
using Common.Logic;
using CommonData;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.PusherChannelWrapper.PushChannel;

namespace LpClient.ChatSystem.ChatChannels
{
    public class EventChatChannel : ChatChannel
    {
        private readonly Guid _instanceId;

        public EventChatChannel(EventInstancePrivatePushChannel eventInstancePrivatePushChannel, Guid instanceId)
            : base(eventInstancePrivatePushChannel)
        {
            // Must be set before HandleChannelSubscribed runs, because ChannelName builds the
            // history request's name from _instanceId.
            _instanceId = instanceId;
            // If the push channel is already subscribed, history is requested right away.
            // Otherwise the request waits for the subscription event, and the progress and
            // event-done refresh hooks are attached only in that branch.
            if (eventInstancePrivatePushChannel.IsSubscribed)
                HandleChannelSubscribed();
            else
            {
                eventInstancePrivatePushChannel.OnChannelSubscribed += HandleChannelSubscribed;
                eventInstancePrivatePushChannel.OnProgressUpdate += (i, p) => FireOnMessagesUpdated();
                ClientCache.EventCache.OnEventDone += (eventId, eventWon) => FireOnMessagesUpdated();
            }
            // Live messages go through AddMessage rather than AddNewMessage, so this channel never
            // raises OnNewMessageAdded.
            eventInstancePrivatePushChannel.OnChatMessageEvent += AddMessage;
        }

        public override string ChannelName
        {
            get { return PusherChannelResolver.GetEventInstanceChatChannelName(_instanceId); }
        }

        public override Guid TargetId { get { return _instanceId; } }

        protected override bool ShouldPersist { get { return false; } }
    }
}
