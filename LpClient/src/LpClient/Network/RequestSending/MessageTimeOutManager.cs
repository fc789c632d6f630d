/*
 * Request and response decorator that tracks outstanding requests by RequestId and ages each one
 * by the frame time every Update. Once the config is loaded, the first request older than the
 * configured RequestTimeOut logs a timeout metric and shows a popup whose button reloads the game.
 * It also drops every pending request. Responses are passed on only for ids still outstanding, so
 * replies that arrive after a timeout are swallowed.
 */
using System.Collections.Generic;
using Combat.Network.Requests;
using Common.Constants;
using Common.NetworkCodes;
using LpClient.GameSystems;
using LpClient.LoadScene;
using LpClient.Metrics;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using UnityEngine;
using ILogger = IxneBex.Logging.Common.ILogger;

namespace LpClient.Network.RequestSending
{
public class MessageTimeOutManager : MonoBehaviour, IRequestHandler, IResponseHandler
{
    private IRequestHandler _requestHandler;
    private IResponseHandler _responseHandler;

    private readonly Dictionary<int, NetworkRequestBase> _requests = new Dictionary<int, NetworkRequestBase>();

    public void Initialize(IRequestHandler requestHandler, IResponseHandler responseHandler)
    {
        _requestHandler = requestHandler;
        _responseHandler = responseHandler;
        // Re-initializing forgets every pending request.
        _requests.Clear();
    }

    public void Send(NetworkRequestBase request)
    {
        // A request whose id is already pending is neither stored nor sent.
        if (!_requests.ContainsKey(request.RequestId))
        {
            _requests.Add(request.RequestId, request);
            _requestHandler.Send(request);
        }
    }

    public void HandleResponse(ErrorCode errorCode, int requestId, MessageSubCode subCode,
        Dictionary<byte, object> responseParameters)
    {
        if (_requests.ContainsKey(requestId))
        {
            _requests.Remove(requestId);
            _responseHandler.HandleResponse(errorCode, requestId, subCode, responseParameters);
        }
    }

    private void Update()
    {
        foreach (var request in _requests)
        {
            request.Value.TimeSinceSending += Time.deltaTime;
            // Ages keep growing before the config loads, so a request can expire on the first
            // frame after loading.
            if (Conf.IsConfigLoaded && request.Value.TimeSinceSending > Conf.Instance.NetworkConstant.RequestTimeOut)
            {
                MetricsWrapper.LogMetrics(string.Format("networking:timeout:{0}", request.Value.MessageSubCode));

                var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(Common.Enum.PopupType.TimeOut);
                popup.IsClosingOverlayEnabled = false;
                popup.AcceptButton.onClick.Add(new EventDelegate(SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame));
                _requests.Clear();
                
                // Stops the loop right after Clear, since continuing to enumerate a modified
                // dictionary throws; only one popup appears per expiry.
                return;
            }
        }
    }
}
}
