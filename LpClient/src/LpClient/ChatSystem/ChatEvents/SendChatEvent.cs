/*
 * Request event that carries a chat message's channel type, channel name and text. It also carries
 * a success callback and an error callback taking an ErrorCode and a byte, both stored in fields
 * inherited from the network event base.
 */
using System;
using Common.NetworkCodes;
using LpClient.GameEvents.InheritedGameEvents;
using Debug = UnityEngine.Debug;

namespace LpClient.ChatSystem.ChatEvents
{
    public class SendChatEvent : NetworkHandlingGenericEvent
    {
        public ChatChannels.ChannelType ChannelType;
        public string ChannelName;
        public string Message;

        public SendChatEvent(ChatChannels.ChannelType channelType, string channelName, string message, Action<bool> callBack, Action<ErrorCode, byte> reverseCallBack)
        {
            ChannelType = channelType;
            ChannelName = channelName;
            Message = message;
            this.callBack = callBack;
            ReverseCallBack = reverseCallBack;
        }
    }
}
