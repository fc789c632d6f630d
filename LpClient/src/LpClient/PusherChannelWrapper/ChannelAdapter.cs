/*
 * Wraps a PusherClient Channel behind the IChannel interface. Sends, event bindings, unsubscribe
 * and removal are forwarded, and the channel's Subscribed event is raised again as a parameterless
 * OnChannelSubscribed.
 */
using CommonData;
using PusherClient;
using System;

namespace LpClient.PusherChannelWrapper
{
    public class ChannelAdapter : IChannel
    {
        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check.
        /// </summary>
        public event ChannelSubscribedDelegate OnChannelSubscribed = delegate { };

        private readonly Channel _channel;

        public ChannelAdapter(Channel channel)
        {
            _channel = channel;
            // The sender is dropped; subscribers only learn that the subscription happened.
            _channel.Subscribed += sender => OnChannelSubscribed();
        }

        public void SendMessage(string eventName, string message, Action callBack)
        {
            _channel.Trigger(eventName, message, callBack);
        }

        public void SubscribeToEvent(string eventName, Action<string> callBack)
        {
            _channel.BindEvent(eventName, callBack);
        }

        public void UnsubscribeChannel()
        {
            _channel.Unsubscribe();
        }

        public void RemoveChannel()
        {
            _channel.Remove();
        }

        public delegate void ChannelSubscribedDelegate();
    }
}
