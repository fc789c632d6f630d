/*
 * Receives one server response as an error code, request id, sub-code and a parameter dictionary
 * keyed by byte.
 */
using Common.NetworkCodes;
using System.Collections.Generic;

namespace LpClient.Network.RequestSending
{
    public interface IResponseHandler
    {
        void HandleResponse(ErrorCode errorCode, int requestId, MessageSubCode subCode, Dictionary<byte, object> responseParameters);
    }
}
