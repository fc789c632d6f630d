/*
 * Satisfies Pusher's channel authorizer by sending an AuthenticateForChannelRequest through
 * MessageHandler, carrying the channel name, socket id and callback with it.
 */
using Combat.Network.Requests.Chat;
using LpClient.Network.PhotonEngine;
using PusherClient;
using System;

namespace LpClient.Network
{
    public class ClientAuthenticator : IAuthorizer
    {
        public void Authorize(string channelName, string socketId, Action<short, string> callBack)
        {
            MessageHandler.Instance.SendOperation(new AuthenticateForChannelRequest(channelName, socketId, callBack));
        }
    }
}
