/*
 * Process-wide single holder of the Pusher client, and Initialize must run first. It tears down
 * any existing connection, then builds a new encrypted client from the given authorizer,
 * reconnector and trigger server, using the host and app key chosen for the storage environment.
 * Connect, Reconnect, Subscribe and SocketId all go through that client. Disconnect drops the
 * client, so these calls need another Initialize afterwards.
 */
using LpClient.PusherChannelWrapper;
using PusherClient;
using TableStorageAccess;

namespace LpClient.PusherChannelWrapper
{
    public class PusherWrapper
    {

        /// <summary>
        /// Created eagerly; the private constructor makes Instance the only way to get one.
        /// </summary>
        private static readonly PusherWrapper _instance = new PusherWrapper();

        public static PusherWrapper Instance
        {
            get { return _instance; }
        }

        private Pusher _pusher;
        private IAuthorizer _authorizer;

        public string SocketId
        {
            get { return _pusher.SocketId; }
        }

        private PusherWrapper()
        {
        }

        public void Initialize(IAuthorizer authorizer, ITriggerServer triggerServer, IReconnector reconnector, StorageEnvironmentType environment)
        {
            // Disconnect sets _pusher to null, so the check below passes on every call and each
            // Initialize replaces the client and its options.
            Disconnect();
            if (_pusher == null)
            {
                _authorizer = authorizer;

                PusherOptions options = new PusherOptions()
                {
                    Encrypted = true,
                    Authenticator = _authorizer,
                    Reconnector = reconnector,
                    TriggerServer = triggerServer,
                    Host = GetPusherHost(environment),
                };
                string pusherKey = GetPusherAppKey(environment);
                _pusher = new Pusher(pusherKey, options);
            }
        }

        /// <summary>
        /// DEV and PROD share one host and TEST uses another. Any other environment value throws
        /// ArgumentOutOfRangeException, so Initialize fails before a client is created.
        /// </summary>
        private string GetPusherHost(StorageEnvironmentType environment)
        {
            switch (environment)
            {
                case StorageEnvironmentType.DEV:
                    return "ws-eu.pusher.com";
                case StorageEnvironmentType.PROD:
                    return "ws-eu.pusher.com";
                case StorageEnvironmentType.TEST:
                    return "ws.pusherapp.com";
                default:
                    throw new System.ArgumentOutOfRangeException("environment", environment, null);
            }
        }

        /// <summary>
        /// Each environment maps to its own key in PusherSettings, with the same throwing default
        /// as the host lookup.
        /// </summary>
        private string GetPusherAppKey(StorageEnvironmentType environment)
        {
            switch (environment)
            {
                case StorageEnvironmentType.DEV:
                    return PusherSettings.DevelopmentAppKey;
                case StorageEnvironmentType.PROD:
                    return PusherSettings.ProductionAppKey;
                case StorageEnvironmentType.TEST:
                    return PusherSettings.TestAppKey;
                default:
                    throw new System.ArgumentOutOfRangeException("environment", environment, null);
            }
        }

        public void Connect()
        {
            PusherLog.Log("Connecting to pusher");
            _pusher.Connect();
        }

        public void Reconnect()
        {
            _pusher.Reconnect();
        }

        /// <summary>
        /// Presence channels are wrapped in PresenceChannelAdapter; every other channel gets a
        /// plain ChannelAdapter.
        /// </summary>
        public ChannelAdapter Subscribe(string channelName, string auth = "")
        {
            PusherLog.Log("Subscribe to chat channel " + channelName);
            Channel channel = _pusher.Subscribe(channelName, auth);

            if (channel is PresenceChannel)
            {
                return new PresenceChannelAdapter(channel as PresenceChannel);
            }

            return new ChannelAdapter(channel); 
        }

        /// <summary>
        /// Once _pusher is null, repeated calls only write the log line.
        /// </summary>
        public void Disconnect()
        {
            PusherLog.Log("Disconnecting from pusher");
            if (_pusher != null)
            {
                _pusher.Disconnect();
                _pusher = null;
            }
        }
    }
}
