/*
 * Request decorator that merges BuildUnit requests and station building moves into single requests
 * and flushes them after idle time, on size limits or when ordering needs it. Unit creations and
 * building movements build up in two lists. Update flushes them after 5 seconds without new items,
 * or 30 seconds after the last flush. Any other request first flushes the pending batch and is
 * only sent from the flush callback, so it reaches the next handler after the batched data.
 * SendBatch sends at most one of the two lists per call, which is why some paths nest two calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;
using LpClient.LoadScene;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Network.RequestSending
{

public class RequestBatcher : MonoBehaviour, IRequestHandler
{
    private float _timeSinceLast;
    private float _totalTimeSinceLastRequest;
    /// <summary>
    /// Idle time after the last added item before a flush.
    /// </summary>
    private const float BatchTime = 5f;
    /// <summary>
    /// Upper bound on time since the last flush, even while items keep arriving.
    /// </summary>
    private const float MaxBatchTime = 30f;
    private const int BuildingMovementBatchMaxCount = 30;
    private IRequestHandler _requestHandler;
    private readonly List<UnitCreationCommon> _unitCreationBatch = new List<UnitCreationCommon>();
    private readonly List<BuildingMovementCommon> _buildingMovementBatch = new List<BuildingMovementCommon>();
    /// <summary>
    /// Station of the pending movement batch; it stays set after a flush.
    /// </summary>
    private Guid? _currentStationrRelicId;
    private bool? _currentIsRelic;

    public void Initialize(IRequestHandler requestHandler)
    {
        _requestHandler = requestHandler;
    }

    public void Send(NetworkRequestBase request)
    {
        // The BuildUnit request object itself is never forwarded; only its units are, inside a
        // later batch request.
        if (request.MessageSubCode == MessageSubCode.BuildUnit)
        {
            HandleBuildUnit(request);
        }
        else if (request.MessageSubCode == MessageSubCode.CancelBuildUnit)
        {
            HandleCancelUnit(request);
        }
        else if (request.MessageSubCode == MessageSubCode.MoveStationBuilding)
        {
            HandleMoveStationBuilding(request);
        }
        else if (request.MessageSubCode == MessageSubCode.StopEditMode)
        {
            HandleStopEditMode(request);
        }
        else
        {
            // The request is sent from the flush callback: at once with 0 when nothing is batched,
            // otherwise passed to the batch request as its callback.
            SendBatch(s =>
            {
                _requestHandler.Send(request);
            });
        }
    }

    private void HandleBuildUnit(NetworkRequestBase request)
    {
        var buildUnitRequest = request as BuildUnitRequest;
        // A request with this subcode that isn't a BuildUnitRequest is dropped.
        if (buildUnitRequest != null)
        {
            _timeSinceLast = 0f;
            _unitCreationBatch.AddRange(buildUnitRequest.Units);
        }
    }

    private void HandleCancelUnit(NetworkRequestBase request)
    {
        var buildUnitRequest = request as CancelBuildUnitRequest;
        if (buildUnitRequest == null)
        {
            return;
        }
        // Units for that building still waiting in the batch are discarded, and the cancel is
        // forwarded immediately.
        RemoveCanceledUnitsFromBatch(buildUnitRequest.BuildingId);
        _requestHandler.Send(request);
    }

    private void HandleMoveStationBuilding(NetworkRequestBase request)
    {
        var moveStationBuildingRequest = request as MoveStationBuildingRequest;
        if (moveStationBuildingRequest == null)
        {
            return;
        }
        if (moveStationBuildingRequest.IsAlmostOver)
        {
            // The outer flush sends pending units, the inner one pending movements, and only then
            // is this request forwarded unbatched.
            SendBatch(s => SendBatch(s2 =>
            {
                _requestHandler.Send(moveStationBuildingRequest);
            }));
        }
        else if (_currentStationrRelicId.HasValue)
        {
            if (_currentStationrRelicId.Value != moveStationBuildingRequest.StationId)
            {
                // A move on a different station first flushes both lists, so one movement batch
                // never mixes stations.
                SendBatch(s => SendBatch(s2 =>
                {
                    AddToBuildingMovementBatch(moveStationBuildingRequest);
                }));
            }
            else
            {
                // With 30 or more movements queued for this station, the batch is flushed before
                // adding; at 30 the flush empties it and this request starts a new batch.
                if (_buildingMovementBatch.Count >= BuildingMovementBatchMaxCount)
                {
                    SendBatch(s =>
                    {
                        AddToBuildingMovementBatch(moveStationBuildingRequest);
                    });
                }
                else
                {
                    AddToBuildingMovementBatch(moveStationBuildingRequest);
                }
            }
        }
        else
        {
            // No station seen yet, so this request opens the first movement batch.
            AddToBuildingMovementBatch(moveStationBuildingRequest);
        }
    }

    private void HandleStopEditMode(NetworkRequestBase request)
    {
        SendBatch(s =>
        {
            _requestHandler.Send(request);
        });
    }

    private void AddToBuildingMovementBatch(MoveStationBuildingRequest moveStationBuildingRequest)
    {
        _timeSinceLast = 0f;
        foreach (var buildingMovementCommon in moveStationBuildingRequest.BuildingMovements)
        {
            BuildingMovementCommon buildingMovement;
            // Removes every earlier entry for that building, so the newest movement replaces older
            // ones.
            do
            {
                buildingMovement = _buildingMovementBatch.FirstOrDefault(b => b.BuildingId == buildingMovementCommon.BuildingId);
                if (buildingMovement != null)
                {
                    _buildingMovementBatch.Remove(buildingMovement);
                }

            } while (buildingMovement != null);
        }
        _buildingMovementBatch.AddRange(moveStationBuildingRequest.BuildingMovements);
        _currentStationrRelicId = moveStationBuildingRequest.StationId;
        _currentIsRelic = moveStationBuildingRequest.IsRelic;
    }

    public void CreateUnit(UnitCreationCommon unitCreation)
    {
        // Restarts the idle timer but not the 30 second cap.
        _timeSinceLast = 0f;
        _unitCreationBatch.Add(unitCreation);
    }

    public void GetPlayer(Action<short, PlayerCommon> callBack)
    {
        // Flushes first, then sends GetPlayerRequest through SynchronousMessageHandler instead of
        // the next handler in this chain.
        SendBatch(s => SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(new GetPlayerRequest(callBack)));
    }

    public void RemoveCanceledUnitsFromBatch(Guid buildingId)
    {
        var unitsFromBuilding = _unitCreationBatch.Where(u => u.UnitCommon.DropshipId == buildingId).ToArray();
        foreach (var unitCreation in unitsFromBuilding)
        {
            if (_unitCreationBatch.Contains(unitCreation))
            {
                _unitCreationBatch.Remove(unitCreation);
            }
        }
    }

    private void Update()
    {
        // Both timers only run while something is batched.
        if (_unitCreationBatch.Count == 0 && _buildingMovementBatch.Count == 0)
        {
            return;
        }

        _timeSinceLast += Time.deltaTime;
        _totalTimeSinceLastRequest += Time.deltaTime;
        // If items arrive every 4 seconds, _timeSinceLast stays under 5, so the flush comes when
        // _totalTimeSinceLastRequest reaches 30.
        if (_timeSinceLast >= BatchTime)
        {
            SendBatch(CallBack);
        }
        else
        {
            if (_totalTimeSinceLastRequest >= MaxBatchTime)
            {
                SendBatch(CallBack);
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Flushes on pause, as on quit, so batched data is sent before the app stops; the
            // response is ignored.
            SendBatch(CallBack);
        }
    }

    private void OnApplicationQuit()
    {
        SendBatch(CallBack);
    }

    private void SendBatch(Action<short> callBack)
    {
        // Units take priority; when both lists hold data, movements wait for the next call.
        if (_unitCreationBatch.Count > 0)
        {
            _requestHandler.Send(new BuildUnitRequest(_unitCreationBatch.ToArray(),
                callBack));
            _unitCreationBatch.Clear();
        }
        else if(_buildingMovementBatch.Count > 0)
        {
            // Adding a movement always sets the station id and relic flag, so both have values
            // whenever this list is non-empty.
            _requestHandler.Send(new MoveStationBuildingRequest(_currentStationrRelicId.Value, _buildingMovementBatch.ToArray(), _currentIsRelic.Value, false, callBack));
            _buildingMovementBatch.Clear();
        }
        else
        {
            // With nothing batched, the callback runs synchronously with 0.
            callBack(0);
        }
        // Both timers reset even when nothing was sent.
        _timeSinceLast = 0f;
        _totalTimeSinceLastRequest = 0f;
    }

    private void CallBack(short s)
    {
        //Dont care
    }
}
}
