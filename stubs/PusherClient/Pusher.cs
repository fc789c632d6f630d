// Stand-in for the PusherClient connection (PusherClient.Pusher). It talks to no host: channels
// join the in-process PusherBroker, private and presence channels are authorized through the
// options' IAuthorizer, and client events go through the options' ITriggerServer.
using System;
using System.Collections.Generic;
using MiniJSON;

namespace PusherClient
{
    public class Pusher
    {
        static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(1);
        static readonly Random s_Random = new Random();

        readonly PusherOptions _options;
        readonly Dictionary<string, Channel> _channels = new Dictionary<string, Channel>();

        public Pusher(string applicationKey, PusherOptions options)
        {
            // The application key is ignored in this stub.
            _options = options ?? new PusherOptions();
            PusherDispatcher.EnsureRunning();
        }

        public string SocketId { get; private set; }
        public ConnectionState State { get; private set; }

        public void Connect()
        {
            if (State == ConnectionState.Connected)
            {
                return;
            }
            lock (s_Random)
            {
                // The socket id is made up locally here, while Pusher's service hands it out in
                // its connection_established message.
                SocketId = s_Random.Next(1, 1000000) + "." + s_Random.Next(1, 1000000);
            }
            State = ConnectionState.Connected;
            foreach (var channel in new List<Channel>(_channels.Values))
            {
                StartSubscription(channel);
            }
        }

        public void Reconnect()
        {
            Disconnect();
            if (_options.Reconnector != null)
            {
                _options.Reconnector.ConnectWithDelay(Connect, ReconnectDelay);
            }
            else
            {
                Connect();
            }
        }

        public void Disconnect()
        {
            if (State != ConnectionState.Connected)
            {
                return;
            }
            foreach (var channel in _channels.Values)
            {
                channel.Leave();
            }
            State = ConnectionState.Disconnected;
            SocketId = null;
        }

        public Channel Subscribe(string channelName, string auth = "")
        {
            Channel channel;
            if (_channels.TryGetValue(channelName, out channel))
            {
                if (!channel.IsSubscribed && State == ConnectionState.Connected)
                {
                    StartSubscription(channel);
                }
                return channel;
            }
            channel = channelName.StartsWith("presence-", StringComparison.Ordinal)
                ? new PresenceChannel(channelName, this)
                : new Channel(channelName, this);
            channel.Auth = auth;
            _channels.Add(channelName, channel);
            if (State == ConnectionState.Connected)
            {
                StartSubscription(channel);
            }
            return channel;
        }

        internal void Trigger(Channel channel, string eventName, string message, Action callBack)
        {
            if (_options.TriggerServer != null)
            {
                _options.TriggerServer.TriggerAsync(channel.Name, eventName, message, SocketId, callBack);
                return;
            }
            PusherBroker.Publish(channel.Name, eventName, message, SocketId);
            if (callBack != null)
            {
                PusherDispatcher.Post(callBack);
            }
        }

        internal void Remove(Channel channel)
        {
            channel.Leave();
            _channels.Remove(channel.Name);
        }

        void StartSubscription(Channel channel)
        {
            var needsAuth = channel.Name.StartsWith("private-", StringComparison.Ordinal)
                            || channel.Name.StartsWith("presence-", StringComparison.Ordinal);
            if (!needsAuth)
            {
                PusherDispatcher.Post(() => Join(channel, null));
            }
            else if (!string.IsNullOrEmpty(channel.Auth))
            {
                var auth = channel.Auth;
                PusherDispatcher.Post(() => Join(channel, auth));
            }
            else if (_options.Authenticator != null)
            {
                var socketId = SocketId;
                _options.Authenticator.Authorize(channel.Name, socketId, (code, auth) =>
                {
                    // Only a zero reply authorizes; any other code leaves the channel unsubscribed.
                    if (code == 0 && socketId == SocketId)
                    {
                        PusherDispatcher.Post(() => Join(channel, auth));
                    }
                });
            }
        }

        void Join(Channel channel, string auth)
        {
            if (State != ConnectionState.Connected || channel.IsSubscribed || !_channels.ContainsKey(channel.Name))
            {
                return;
            }
            PresenceMember member = null;
            Guid memberId = Guid.Empty;
            if (channel is PresenceChannel)
            {
                ReadChannelData(auth, out memberId, out member);
            }
            channel.SocketId = SocketId;
            PusherBroker.Join(channel, memberId, member);
            channel.OnSubscribed();
        }

        // Presence auth carries Pusher's channel_data: {"user_id": "<guid>", "user_info": {"name": "..."}}.
        static void ReadChannelData(string auth, out Guid memberId, out PresenceMember member)
        {
            memberId = Guid.Empty;
            member = null;
            var reply = Json.Deserialize(auth ?? string.Empty) as Dictionary<string, object>;
            if (reply == null || !reply.ContainsKey("channel_data"))
            {
                return;
            }
            var data = reply["channel_data"] as Dictionary<string, object>
                       ?? Json.Deserialize(reply["channel_data"] as string ?? string.Empty) as Dictionary<string, object>;
            // A user_id that is not a GUID leaves the member out in this stub, while Pusher takes
            // any string as user_id.
            if (data == null || !data.ContainsKey("user_id") || !Guid.TryParse(Convert.ToString(data["user_id"]), out memberId))
            {
                return;
            }
            var info = data.ContainsKey("user_info") ? data["user_info"] as Dictionary<string, object> : null;
            member = new PresenceMember { Name = info != null && info.ContainsKey("name") ? Convert.ToString(info["name"]) : string.Empty };
        }
    }
}
