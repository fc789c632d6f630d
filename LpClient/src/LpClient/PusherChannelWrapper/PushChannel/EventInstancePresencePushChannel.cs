/*
 * Wraps the presence channel of one event instance and forwards its active-player updates. The
 * constructor subscribes under a name derived from the instance id and hooks the adapter's update
 * event. IsSubscribed is true from construction until Dispose, which also removes the channel.
 * PushChannelContainer reads this flag to decide whether to build a replacement.
 */
using System;
using Common.Logic;
using CommonData;
using CommonData.TypeEnums;

namespace LpClient.PusherChannelWrapper.PushChannel
{
    public class EventInstancePresencePushChannel
    {
        private readonly PresenceChannelAdapter _channel;
        private readonly Guid _instanceId;

        public EventInstancePresencePushChannel(Guid instanceId, PusherWrapper pusherWrapper)
        {
            IsSubscribed = true;
            _instanceId = instanceId;
            // The explicit cast throws InvalidCastException if Subscribe returns an adapter that
            // is not a PresenceChannelAdapter. No auth string is passed.
            _channel = (PresenceChannelAdapter)pusherWrapper.Subscribe(ChannelName, string.Empty);
            _channel.OnActivePlayersUpdated += HandleMembersUpdated;
        }

        #region Properties

        public bool IsSubscribed { get; private set; }

        private string ChannelName
        {
        	get { return PusherChannelResolver.GetEventInstancePresenceChannelName(_instanceId); }
        }

        public ActivePlayer[] ActivePlayers
        {
            // Queried from the adapter on every read, so the result is not cached here.
            get { return _channel.GetActivePlayers(); }
        }

        #endregion

        /// <summary>
        /// The no-op default lets HandleMembersUpdated raise the event without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event EventActivePlayerUpdateDelegate OnActivePlayersUpdated = a => { };

        public void Dispose()
        {
            IsSubscribed = false;
            _channel.RemoveChannel();
        }

        private void HandleMembersUpdated(ActivePlayer[] activePlayers)
        {
            OnActivePlayersUpdated(activePlayers);
        }

        #region Event handling

        public delegate void EventActivePlayerUpdateDelegate(ActivePlayer[] activePlayers);

        #endregion
    }
}
