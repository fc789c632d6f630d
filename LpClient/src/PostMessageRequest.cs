/*
 * Posts a chat message with its channel name and the caller's socket id. The subcode is
 * PublishMessage rather than one matching the class name, and the callback receives only a short.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class PostMessageRequest : GameNetworkRequest
{
    public PostMessageRequest(string msg, string channelName, string socketId, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.Message, msg);
        Parameters.Add((byte)ParameterCode.ChannelName, channelName);
        Parameters.Add((byte)ParameterCode.SocketId, socketId);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.PublishMessage; } }
}
