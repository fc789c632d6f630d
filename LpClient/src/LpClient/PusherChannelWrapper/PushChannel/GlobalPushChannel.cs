/*
 * Chat channel that adds nothing to ChatPushChannel and subscribes under whatever name the caller
 * passes.
 */
using CommonData;

namespace LpClient.PusherChannelWrapper.PushChannel
{

    public class GlobalPushChannel : ChatPushChannel
    {
        public GlobalPushChannel(PusherWrapper pusher, string globalChannelName)
            : base(pusher, globalChannelName)
        {
        }
    }
}
