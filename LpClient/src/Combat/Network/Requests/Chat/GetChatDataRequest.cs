/*
 * Fetches chat data for several channels at once under the GetChatData subcode, along with the
 * caller's socket id and language. It returns one ChatDataCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Chat
{
    public class GetChatDataRequest : GameNetworkRequest<ChatDataCommon>
    {
        public GetChatDataRequest(string[] channelNames, string[] ticks, string socketId, string language, Action<short, ChatDataCommon> callBack)
            : base(callBack)
        {
            // The arrays are added as given, under the ChannelName and Ticks keys. Nothing here
            // checks that channelNames and ticks have the same length.
            Parameters.Add((byte)ParameterCode.ChannelName, channelNames);
            Parameters.Add((byte)ParameterCode.Ticks, ticks);
            Parameters.Add((byte)ParameterCode.SocketId, socketId);
            Parameters.Add((byte)ParameterCode.Language, language);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetChatData; } }
    }
}
