/*
 * Extends ChannelAdapter for Pusher presence channels. It raises OnActivePlayersUpdated with a
 * fresh member snapshot whenever the channel is subscribed or a member joins or leaves.
 */
using CommonData;
using PusherClient;
using System;
using System.Linq;

namespace LpClient.PusherChannelWrapper
{
    public class PresenceChannelAdapter : ChannelAdapter
    {
        public event PresenceChannelDelegate OnActivePlayersUpdated = delegate { };

        /// <summary>
        /// Kept as the typed PresenceChannel because Members is needed here and the base class
        /// field is private.
        /// </summary>
        private readonly PresenceChannel _channel;

        public PresenceChannelAdapter(PresenceChannel presenceChannel)
            : base(presenceChannel)
        {
            _channel = presenceChannel;

            // The base constructor hooked Subscribed first, so OnChannelSubscribed fires before
            // OnActivePlayersUpdated.
            _channel.Subscribed += FireActivePlayersUpdated;
            _channel.MemberAdded += FireActivePlayersUpdated;
            _channel.MemberRemoved += FireActivePlayersUpdated;
        }

        private void FireActivePlayersUpdated(Object sender)
        {
            OnActivePlayersUpdated(GetActivePlayers());
        }

        public ActivePlayer[] GetActivePlayers()
        {
            // Each member becomes an ActivePlayer built from its key and its Name; the array is
            // rebuilt on every call.
            var presenceChannelUserData = _channel.Members;
            return presenceChannelUserData
                .Select(m => new ActivePlayer(m.Key, m.Value.Name))
                .ToArray();
        }

        public delegate void PresenceChannelDelegate(ActivePlayer[] activePlayers);
    }
}
