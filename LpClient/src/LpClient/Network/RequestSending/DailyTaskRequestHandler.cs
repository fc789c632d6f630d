/*
 * Request and response decorator for requests whose subcode is tied to daily tasks. Such a request
 * is held for one frame on the given MonoBehaviour. It is then tagged with the Task parameter if
 * DailyTaskController reports that the related tasks changed, and forwarded. Responses for those
 * subcodes refresh the controller's chests before going down the response chain.
 */
using System.Collections;
using Combat.Network.Requests;
using Common.NetworkCodes;
using LpClient.DailyTasks;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Network.RequestSending
{
public class DailyTaskRequestHandler : IRequestHandler, IResponseHandler
{
    private readonly IRequestHandler _requestHandler;
    private readonly MonoBehaviour _monoBehavior;
    private readonly IResponseHandler _responseHandler;

    public DailyTaskRequestHandler(IRequestHandler requestHandler, IResponseHandler responseHandler, MonoBehaviour monoBehaviour)
    {
        _requestHandler = requestHandler;
        _monoBehavior = monoBehaviour;
        _responseHandler = responseHandler;
    }

    public void Send(NetworkRequestBase request)
    {
        // Without a MonoBehaviour to run the coroutine, the request goes out at once and never
        // gets the Task flag.
        if (DailyTasksForRequests.IsDailyTasksRequest(request.MessageSubCode) && _monoBehavior != null)
        {
            _monoBehavior.StartCoroutine(WaitOneFrameAndSendRequests(request));
        }
        else
        {
            _requestHandler.Send(request);
        }
    }

    private IEnumerator WaitOneFrameAndSendRequests(NetworkRequestBase request)
    {
        // Yielding null resumes on the next frame, after the rest of the current frame's work.
        yield return null;
        var dailyTaskTypes = DailyTasksForRequests.GetDailyTaskTypesForRequest(request.MessageSubCode);
        var isTaskChanged = Singleton<DailyTaskController>.Instance.CheckIfDailyTasksUpdated(dailyTaskTypes);
        if (isTaskChanged)
        {
            request.Parameters.Add((byte) ParameterCode.Task, true);
        }
        _requestHandler.Send(request);
    }

    public void HandleResponse(ErrorCode errorCode, int requestId, MessageSubCode subCode, System.Collections.Generic.Dictionary<byte, object> responseParameters)
    {
        if (DailyTasksForRequests.IsDailyTasksRequest(subCode))
        {
            // Chests are refreshed before the next handler runs, so the response callbacks see the
            // updated chests.
            Singleton<DailyTaskController>.Instance.UpdateChests();
        }
        _responseHandler.HandleResponse(errorCode, requestId, subCode, responseParameters);
    }
}
}
