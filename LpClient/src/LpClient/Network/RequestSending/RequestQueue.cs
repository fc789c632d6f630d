/*
 * Request decorator that numbers requests and holds most of them back until login. Each request
 * gets the next RequestId, starting at 1. Login, server time, config version and account creation
 * requests pass through anyway; others are queued while the MessageHandler reports not logged in.
 * The queue is flushed in arrival order when OnLoggedIn fires.
 */
using System.Collections.Generic;
using System.Linq;
using Combat.Network.Requests;
using Common.NetworkCodes;
using LpClient.Network.PhotonEngine;

namespace LpClient.Network.RequestSending
{
public class RequestQueue : IRequestHandler
{
    private readonly IRequestHandler _requestHandler;

    private readonly MessageHandler _messageHandler;

    private readonly Queue<NetworkRequestBase> _waitingRequests = new Queue<NetworkRequestBase>();

    private readonly MessageSubCode[] _allowedSubCodes = {
        MessageSubCode.LoginWithDeviceId, 
        MessageSubCode.GetServerTime, 
        MessageSubCode.GetConfigVersion, 
        MessageSubCode.CreateLogin
    };

    public RequestQueue(MessageHandler messageHandler, IRequestHandler requestHandler)
    {
        // Every login raises a flush, which sends nothing when the queue is empty.
        messageHandler.OnLoggedIn += SendWaitingRequests;
        _messageHandler = messageHandler;
        _requestHandler = requestHandler;
    }

    private int _currentRequestId;

    public void Send(NetworkRequestBase request)
    {
        // Queued requests get their id now too, so ids follow arrival order.
        request.RequestId = ++_currentRequestId;
        if (_allowedSubCodes.Contains(request.MessageSubCode) || _messageHandler.IsLoggedIn)
        {
            _requestHandler.Send(request);
        }
        else
        {
            _waitingRequests.Enqueue(request);
        }
    }

    private void SendWaitingRequests()
    {
        foreach (var networkRequest in _waitingRequests)
        {
            _requestHandler.Send(networkRequest);
        }
        _waitingRequests.Clear();
    }
}
}
