/*
 * Lazily created singleton that hands out push channels and reuses them across calls. It holds one
 * player, global, cluster, alliance and presence channel, plus event-instance chat channels keyed
 * by instance id and friend channels keyed by friend id. Getters build a channel on first request.
 * Cluster and alliance channels are replaced when the requested id differs, and the presence
 * channel is replaced once it reports not subscribed. Initialize only drops cached references.
 * Dispose unsubscribes channels and clears the singleton, so the next Instance access builds a
 * fresh container.
 */
using LpClient.PusherChannelWrapper.PushChannel;
using UnityEngine;

namespace LpClient.PusherChannelWrapper
{
    public class PushChannelContainer
    {
        #region Singleton implementation

        private static PushChannelContainer _instance;

        public static PushChannelContainer Instance
        {
            // Created on first access and then reused until Dispose sets _instance back to null.
            get { return _instance ?? (_instance = new PushChannelContainer()); }
        }

        #endregion

        #region Initialization methods

        private readonly PusherWrapper _pusherWrapper;

        private PushChannelContainer()
        {
            // The wrapper is captured once per container, so every channel this container builds
            // subscribes through the same PusherWrapper.
            _pusherWrapper = PusherWrapper.Instance;
        }

        /// <summary>
        /// Drops cached references without unsubscribing or disposing them. The next getter call
        /// therefore builds new channels, and the old objects keep whatever subscriptions they
        /// held.
        /// </summary>
        public void Initialize()
        {
            _eventInstancePrivateChannels.Clear();
            _friendPushChannels.Clear();

            _globalPushChannel = null;
            _clusterPushChannel = null;
            _alliancePushChannel = null;
            _playerPushChannel = null;
        }

        #endregion

        #region Fields

        private GlobalPushChannel _globalPushChannel;
        private ClusterPushChannel _clusterPushChannel;
        private AlliancePushChannel _alliancePushChannel;
        private PlayerPushChannel _playerPushChannel;
        private EventInstancePresencePushChannel _eventInstancePresencePushChannel;
        private readonly System.Collections.Generic.Dictionary<System.Guid, EventInstancePrivatePushChannel>
            _eventInstancePrivateChannels = new System.Collections.Generic.Dictionary
                <System.Guid, EventInstancePrivatePushChannel>();
        private readonly System.Collections.Generic.Dictionary
            <System.Guid, FriendPushChannel> _friendPushChannels = new System.Collections.Generic.Dictionary
                <System.Guid, FriendPushChannel>();

        #endregion

        #region Public methods

        #region Getters

        /// <summary>
        /// playerId is used only when the channel is first built. A later call with a different id
        /// still returns the existing channel.
        /// </summary>
        public PlayerPushChannel GetPlayerPushChannel(System.Guid playerId)
        {
            if (_playerPushChannel == null)
            {
                _playerPushChannel = new PlayerPushChannel(_pusherWrapper, playerId);
            }
            return _playerPushChannel;
        }

        /// <summary>
        /// As with the player channel, the name matters only on first creation and is not compared
        /// afterwards.
        /// </summary>
        public GlobalPushChannel GetGlobalPushChannel(string globalChannelName)
        {
            if (_globalPushChannel == null)
            {
                _globalPushChannel = new GlobalPushChannel(_pusherWrapper, globalChannelName);
            }
            return _globalPushChannel;
        }

        /// <summary>
        /// Rebuilt when the cached channel belongs to another cluster. For example, a cached
        /// cluster A with a request for B builds a new channel for B and stores it in place of A's.
        /// </summary>
        public ClusterPushChannel GetClusterPushChannel(System.Guid clusterId)
        {
            if (_clusterPushChannel == null || _clusterPushChannel.ClusterId != clusterId)
            {
                _clusterPushChannel = new ClusterPushChannel(_pusherWrapper, clusterId);
            }
            return _clusterPushChannel;
        }

        /// <summary>
        /// auth is used only when a new channel is built. A repeat call for the same alliance
        /// ignores it.
        /// </summary>
        public AlliancePushChannel GetAlliancePushChannel(System.Guid allianceId, string auth = "")
        {
            if (_alliancePushChannel == null || _alliancePushChannel.AllianceId != allianceId)
            {
                _alliancePushChannel = new AlliancePushChannel(_pusherWrapper, allianceId, auth);
            }
            return _alliancePushChannel;
        }

        /// <summary>
        /// One channel per instance id, so repeated calls for the same instance share a single
        /// subscription and its event handlers.
        /// </summary>
        public EventInstancePrivatePushChannel GetEventInstancePrivateChannel(System.Guid instanceId)
        {
            if (_eventInstancePrivateChannels.ContainsKey(instanceId))
            {
                return _eventInstancePrivateChannels[instanceId];
            }

            var pushChannel = new EventInstancePrivatePushChannel(instanceId, _pusherWrapper);
            _eventInstancePrivateChannels.Add(instanceId, pushChannel);

            return pushChannel;
        }

        /// <summary>
        /// Keyed by friendId alone. For an existing entry, playerId and auth are not looked at.
        /// </summary>
        public FriendPushChannel GetFriendPushChannel(System.Guid playerId, System.Guid friendId, string auth = "")
        {
            if (_friendPushChannels.ContainsKey(friendId))
            {
                return _friendPushChannels[friendId];
            }

            var friendPushChannel = new FriendPushChannel(_pusherWrapper, playerId, friendId, auth);
            _friendPushChannels.Add(friendId, friendPushChannel);

            return friendPushChannel;
        }

        /// <summary>
        /// Only one presence channel is held, and instanceId is not compared. A still-subscribed
        /// channel for instance A is returned even when B is requested, and a new one is built only
        /// after the old one is disposed.
        /// </summary>
        public EventInstancePresencePushChannel GetEventInstancePresenceChannel(System.Guid instanceId)
        {
            if (_eventInstancePresencePushChannel == null || !_eventInstancePresencePushChannel.IsSubscribed)
            {
                _eventInstancePresencePushChannel = new EventInstancePresencePushChannel(instanceId, _pusherWrapper);
            }

            return _eventInstancePresencePushChannel;
        }

        #endregion

        /// <summary>
        /// Tears down the presence channel, the event-instance channels and the four single
        /// channels, then clears the singleton. The friend channel dictionary is not touched here.
        /// </summary>
        public void Dispose()
        {
            if (_eventInstancePresencePushChannel != null)
            {
                _eventInstancePresencePushChannel.Dispose();
                _eventInstancePresencePushChannel = null;
            }

            // Disposing entries while iterating is fine because the dictionary itself is not
            // modified until the Clear after the loop.
            foreach (var eventInstanceChatChannel in _eventInstancePrivateChannels)
            {
                eventInstanceChatChannel.Value.Dispose();
            }

            _eventInstancePrivateChannels.Clear();

            if (_alliancePushChannel != null)
            {
                _alliancePushChannel.Unsubscribe();
                _alliancePushChannel = null;
            }

            if (_globalPushChannel != null)
            {
                _globalPushChannel.Unsubscribe();
                _globalPushChannel = null;
            }

            if (_playerPushChannel != null)
            {
                _playerPushChannel.Unsubscribe();
                _playerPushChannel = null;
            }

            if (_clusterPushChannel != null)
            {
                _clusterPushChannel.Unsubscribe();
                _clusterPushChannel = null;
            }

            // Clearing the singleton makes the next Instance call construct a new container with
            // empty caches.
            _instance = null;
        }

        #endregion
    }
}
