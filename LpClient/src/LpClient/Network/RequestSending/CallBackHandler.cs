/*
 * Request and response decorator that remembers every sent request until its response arrives,
 * then runs that request's callbacks. Send files the request in a list per message subcode before
 * forwarding it. HandleResponse looks up that list, takes the request with the matching RequestId,
 * removes it and dispatches success or error. A successful response delivers either the single
 * Parameters value or, for batched requests, every value under consecutive keys starting at
 * Parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace LpClient.Network.RequestSending
{
public class CallBackHandler : IRequestHandler, IResponseHandler
{
    public delegate void MessageHandlerEvent2(NetworkRequestBase request);

    /// <summary>
    /// Lists are emptied but never removed, so a subcode seen once keeps its key.
    /// </summary>
    private readonly Dictionary<MessageSubCode, List<NetworkRequestBase>> _waitingNetworkRequests = new Dictionary<MessageSubCode, List<NetworkRequestBase>>();
    private readonly IRequestHandler _requestHandler;

    public event MessageHandlerEvent2 OnCallBack = a => { };

    public CallBackHandler(IRequestHandler requestHandler)
    {
        _requestHandler = requestHandler;
    }

    public void Send(NetworkRequestBase request)
    {
        // RequestIds are not checked for duplicates here; both entries are kept and the first
        // match is taken on response.
        if (!_waitingNetworkRequests.ContainsKey(request.MessageSubCode))
        {
            var requests = new List<NetworkRequestBase> { request };
            _waitingNetworkRequests.Add(request.MessageSubCode, requests);
        }
        else
        {
            _waitingNetworkRequests[request.MessageSubCode].Add(request);
        }

        _requestHandler.Send(request);
    }

    public void HandleResponse(ErrorCode errorCode, int requestId, MessageSubCode subCode,
        Dictionary<byte, object> responseParameters)
    {
        if (_waitingNetworkRequests.ContainsKey(subCode))
        {
            var request = _waitingNetworkRequests[subCode].FirstOrDefault(r => r.RequestId == requestId); //Find specific request by request id
            if (request != null)
            {
                // Raised before the request is removed and before either of its callbacks runs.
                OnCallBack(request);

                _waitingNetworkRequests[subCode].Remove(request);

                // Success means return code 0 or OkOutOfSync; every other code goes to the reverse
                // callback.
                if ((short) errorCode == 0 || errorCode == ErrorCode.OkOutOfSync)
                {
                    if (request.Batched)
                    {
                        HandleBatchedResult(errorCode, request, responseParameters);
                    }
                    else
                    {
                        HandleNormalResult(errorCode, request, responseParameters);
                    }
                }
                else
                {
                    var errorByte = 0;
                    if (responseParameters.ContainsKey((byte) ParameterCode.Error))
                    {
                        // The stored error must be a boxed int to unbox; its low byte goes to the
                        // reverse callback, and 0 is sent when the parameter is missing.
                        errorByte = (int) responseParameters[(byte) ParameterCode.Error];
                    }
                    request.CallTheReverseCallBack(errorCode, (byte)errorByte);
                }
            }
            else
            {
                //Likely that this happened because e.g two of the same request id has been sent simultaneously so it's callback has been called already
            }
        }
        else
        {
            //No request waiting for this response
            //One reason could be that we got a reply after a timeout 
        }
    }

    private static void HandleNormalResult(ErrorCode errorCode, NetworkRequestBase networkRequest, Dictionary<byte, object> responseParameters)
    {
        object result;
        if (responseParameters.ContainsKey((byte)ParameterCode.Parameters))
        {
            result = responseParameters[(byte)ParameterCode.Parameters];
        }
        else
        {
            // A missing result becomes a plain object rather than null, so the callback never
            // receives null.
            result = new object();
        }

        networkRequest.CallTheCallBack((short) errorCode, result);
    }

    private static void HandleBatchedResult(ErrorCode errorCode, NetworkRequestBase networkRequest, Dictionary<byte, object> responseParameters)
    {
        var result = new List<object>();

        // Collects values under consecutive byte keys from Parameters up to the first gap; if keys
        // Parameters, Parameters+1 and Parameters+2 exist but Parameters+3 doesn't, the callback
        // gets a 3-element array.
        for (byte i = (byte)ParameterCode.Parameters; responseParameters.ContainsKey(i); i++)
        {
            result.Add(responseParameters[i]);
        }
        networkRequest.CallTheCallBack((short)errorCode, result.ToArray());
    }
}
}
