/*
 * Wraps another response handler so that each response first passes through an error handler
 * picked by its message sub code, which may rewrite the error code before the wrapped handler
 * receives it. Sub codes that have no handler of their own fall back to the NoSubCode handler.
 */
using Common.NetworkCodes;
using LpClient.Network.ErrorHandlers;
using System;
using System.Collections.Generic;

namespace LpClient.Network.RequestSending
{
    public class ResponseErrorHandler : IResponseHandler
    {
        private const byte SubErrorCodeKey = 1;

        private readonly Dictionary<MessageSubCode, ErrorHandler> _errorHandlers = new Dictionary<MessageSubCode, ErrorHandler>();
        private readonly IResponseHandler _responseHandler;

        public ResponseErrorHandler(IEnumerable<ErrorHandler> errorHandlers, IResponseHandler responseHandler)
        {
            // Only the first handler seen for each sub code is kept. Later handlers with the same
            // sub code are skipped instead of making Add throw.
            foreach (ErrorHandler errorHandler in errorHandlers)
            {
                if (!_errorHandlers.ContainsKey(errorHandler.MessageSubCode))
                {
                    _errorHandlers.Add(errorHandler.MessageSubCode, errorHandler);
                }
            }

            _responseHandler = responseHandler;
        }

        public void HandleResponse(ErrorCode errorCode, int requestId, MessageSubCode subCode, Dictionary<byte, object> responseParameters)
        {
            int subErrorCode = 0;
            // Parameter key 1 carries an optional finer error code, and it stays 0 when absent.
            // The stored object is unboxed straight to int, so a boxed value of any other numeric
            // type throws.
            if (responseParameters.ContainsKey(SubErrorCodeKey))
            {
                subErrorCode = (int)responseParameters[SubErrorCodeKey];
            }

            // The error handler's return value replaces the incoming code before forwarding.
            errorCode = TriggerErrorHandler(subCode, errorCode, subErrorCode);
            _responseHandler.HandleResponse(errorCode, requestId, subCode, responseParameters);
        }


        /// <summary>
        /// Requires a handler registered for MessageSubCode.NoSubCode whenever a sub code has no
        /// handler of its own, or the dictionary lookup throws.
        /// </summary>
        private ErrorCode TriggerErrorHandler(MessageSubCode subCode, ErrorCode errorCode, int subErrorCode)
        {
            // A sub code with its own handler uses it. Otherwise the NoSubCode handler is first
            // given the real sub code and then handles the error.
            if (_errorHandlers.ContainsKey(subCode))
            {
                return _errorHandlers[subCode].Handle(errorCode, subErrorCode, String.Empty);
            }

            // generic response handling
            _errorHandlers[MessageSubCode.NoSubCode].SetMessageSubCode(subCode);
            return _errorHandlers[MessageSubCode.NoSubCode].Handle(errorCode, subErrorCode, String.Empty);          
        }
    }
}
