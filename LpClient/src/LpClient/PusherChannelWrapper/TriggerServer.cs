/*
 * Forwards client-triggered chat messages to the game server as PostMessageRequest operations
 * through MessageHandler. Events other than "chat:message" are dropped without calling callBack.
 * callBack runs when the request's response delegate fires, and the short argument is ignored.
 */
using LpClient.Network.PhotonEngine;
using PusherClient;

namespace LpClient.PusherChannelWrapper
{
    public class TriggerServer : ITriggerServer
    {
        public TriggerServer()
        {
        }

        public void TriggerAsync(string channel, string eventName, string message, string socketId,
            System.Action callBack)
        {
            if (eventName.Equals("chat:message"))
            {
                MessageHandler.Instance.SendOperation(
                    new PostMessageRequest(message, channel, socketId, delegate(short s)
                    {
                        callBack.Invoke();
                    }));
            }
        }
    }
}
