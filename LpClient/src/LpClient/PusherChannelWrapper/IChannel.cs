/*
 * Subscribes string-payload callbacks to named events on one channel, or unsubscribes the channel.
 */
using System;

namespace LpClient.PusherChannelWrapper
{
    public interface IChannel
    {
        void SubscribeToEvent(string eventName, Action<string> callBack);

        void UnsubscribeChannel();
    }
}
