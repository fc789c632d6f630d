/*
 * Pulls the message history of one channel under the GetChatHistory subcode. Here ticks is a
 * single string, where GetChatDataRequest sends an array of them, and the reply is a
 * ChatMessageCommon array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Chat
{
    public class GetChatHistoryRequest : GameNetworkRequest<ChatMessageCommon[]>
    {
        public GetChatHistoryRequest(string channelName, string ticks, Action<short, ChatMessageCommon[]> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.ChannelName, channelName);
            Parameters.Add((byte)ParameterCode.Ticks, ticks);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetChatHistory; } }
    }
}
