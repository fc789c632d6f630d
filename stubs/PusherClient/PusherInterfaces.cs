// Stand-in for the PusherClient library: the options and the hooks (authorizer, reconnector,
// trigger server) that the client hands to it.
using System;

namespace PusherClient
{
    public interface IAuthorizer
    {
        void Authorize(string channelName, string socketId, Action<short, string> callBack);
    }

    public interface IReconnector
    {
        void ConnectWithDelay(Action connect, TimeSpan delay);
    }

    public interface ITriggerServer
    {
        void TriggerAsync(string channel, string eventName, string message, string socketId, Action callBack);
    }

    public enum ConnectionState
    {
        Initialized,
        Connected,
        Disconnected
    }

    public delegate void SubscriptionEventHandler(object sender);

    public delegate void MemberEventHandler(object sender);

    public class PusherOptions
    {
        public bool Encrypted { get; set; }
        public IAuthorizer Authenticator { get; set; }
        public IReconnector Reconnector { get; set; }
        public ITriggerServer TriggerServer { get; set; }
        public string Host { get; set; }
    }
}
