/*
 * Requests authentication for a chat channel by passing the channel name and socket id under the
 * AuthenticateForChannel subcode. The callback receives a plain string rather than a Common entity
 * type.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Chat
{
    public class AuthenticateForChannelRequest : GameNetworkRequest<string>
    {
        public AuthenticateForChannelRequest(string channelName, string socketId, Action<short, string> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.ChannelName, channelName);
            Parameters.Add((byte)ParameterCode.SocketId, socketId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.AuthenticateForChannel; } }
    }
}
