/*
 * Turns network activity into metric events under the "networking" category: response latency per
 * request sub code, failed responses with their error code, and disconnect status codes. Awake
 * subscribes to the PhotonEngine and MessageHandler singletons. Initialize must then be called to
 * attach the callback handler. OnDestroy removes all three subscriptions.
 */
using Combat.Network.Requests;
using Common.NetworkCodes;
using ExitGames.Client.Photon;
using LpClient.Network.PhotonEngine;
using LpClient.Network.RequestSending;
using System.Diagnostics;
using UnityEngine;
using LpClient.Network;

namespace LpClient.Metrics
{
    public class NetworkMetricSubscriber : MonoBehaviour
    {
        private Stopwatch _stopwatch;

        private CallBackHandler _responseHandler;

        private void Awake()
        {
            PhotonEngine.Instance.OnDisconnected += this.HandleDisconnected;

            MessageHandler.Instance.OnMessageReceived += this.HandleMessageReceived;
        }

        public void Initialize(CallBackHandler responseHanlder)
        {
            _responseHandler = responseHanlder;
            _responseHandler.OnCallBack += Handle;
        }

        private void OnDestroy()
        {
            PhotonEngine.Instance.OnDisconnected -= this.HandleDisconnected;

            MessageHandler.Instance.OnMessageReceived -= this.HandleMessageReceived;

            // Initialize must have run before destruction, because this unsubscribes from
            // _responseHandler without a null check.
            _responseHandler.OnCallBack -= Handle;
        }

        private void Handle(NetworkRequestBase request)
        {
            MetricsWrapper.LogMetrics("networking" + ":" + "latency" + ":" +
                                      request.MessageSubCode, request.TimeSinceSending);
        }

        private void HandleMessageReceived(OperationResponse response, MessageSubCode messageSubCode)
        {
            var responeErrorCode = (ErrorCode) response.ReturnCode;

            // Only non-Ok return codes are logged. Each is a valueless event whose last token, the
            // error code, becomes the event name in "networking:error:<subcode>:<errorCode>".
            if (responeErrorCode != ErrorCode.Ok)
            {
                MetricsWrapper.LogMetrics("networking" + ":" + "error" + ":" +
                                          messageSubCode + ":" + responeErrorCode);
            }
        }

        private void HandleDisconnected(StatusCode statusCode)
        {
            MetricsWrapper.LogMetrics("networking" + ":" + "disconnectReason" + ":" +
                                      statusCode);
        }
    }
}
