using Combat.Network.Requests;
using CommonData;
using ExitGames.Client.Photon;
using LpClient.Network.PhotonEngine;

// ReSharper disable once CheckNamespace

namespace LpClient.Network.RequestSending
{
    public class RequestSender : IRequestHandler
    {
        #region Implementation of IRequestHandler

        public void Send(NetworkRequestBase request)
        {
            // check if contains correlation id - we use it to handle scenario 
            // when the response comes and the object is not displayed - ie. the response was queued
            byte correlationIdCode = 17;
            // Requests that already carry a correlation id keep it; otherwise the request id is
            // added so a queued response can still be matched to its request.
            if (!request.Parameters.ContainsKey(correlationIdCode))
            {
                request.Parameters.Add(correlationIdCode, request.RequestId);
            }
            // Reliability, channel and encryption come from the request itself, so each request
            // type picks its own delivery mode.
            PhotonEngine.PhotonEngine.Instance.SendOp(request, request.Reliable, request.ChannelId, request.Encrypt);
        }

        #endregion

        #region Constructor

        public RequestSender()
        {
        }

        #endregion
    }
}
