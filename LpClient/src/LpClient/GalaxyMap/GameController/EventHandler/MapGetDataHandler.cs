/*
 * Turns four kinds of map data-request events into server requests and reports each reply through
 * the event's own callback. Every completion delegate compares the short result code with
 * ErrorCode.Ok. On success it passes true and the payload; on any other code it passes false and
 * null, so callers never see partial data. Alliance station requests take the synchronous or
 * regular message path according to a flag on the event. Warp gate charge always goes synchronous,
 * while contribution and repair requests always use MessageHandler.
 */
using CommonData.TypeEnums;
using Common.ClientRequests.Player;
using Common.NetworkCodes;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GameEvents;
using System;
using LpClient.LoadScene;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.GameController.EventHandler
{
    public class MapGetDataHandler : BaseEventHandler
    {
        public MapGetDataHandler(MonoBehaviour unityObject, IPendingNetworkRequestHandler pendingNetworkRequestHandler) 
            : base(unityObject, pendingNetworkRequestHandler)
        {
        }


        public override void Subscribe()
        {
            Events.AddListener<GetAllianceStationEvent>(HandleGetAllianceStationEvent);
            Events.AddListener<GetContributionEvent>(HandleGetContributionEvent);
            Events.AddListener<GetPlayerStationRepairsEvent>(HandleGetPlayerStationRepairsEvent);
            Events.AddListener<GetWarpGateChargeEvent>(HandleGetWarpGateChargeEvent);
        }

        public override void Unsubscribe()
        {
            Events.RemoveListener<GetAllianceStationEvent>(HandleGetAllianceStationEvent);
            Events.RemoveListener<GetContributionEvent>(HandleGetContributionEvent);
            Events.RemoveListener<GetPlayerStationRepairsEvent>(HandleGetPlayerStationRepairsEvent);
            Events.RemoveListener<GetWarpGateChargeEvent>(HandleGetWarpGateChargeEvent);
        }


        private void HandleGetAllianceStationEvent(GetAllianceStationEvent e)
        {
            // The delegate receives the result as a short, so ErrorCode.Ok is cast to short before
            // comparing; a failed reply drops the station data and reports null.
            var getAllianceStationRequest = new GetAllianceStationRequest(e.AllianceId, e.TargetId, delegate(short result, CommonData.EntityCommons.AllianceStationCommon stationCommon) {
                if (result == (short)ErrorCode.Ok)
                {
                    e.CallBack.Invoke(true, stationCommon);
                }
                else
                {
                    e.CallBack.Invoke(false, null);
                }
            });

            // IsSynchronous chooses the route: true sends through SynchronousMessageHandler, false
            // through the regular MessageHandler, and the same callback handles the reply either
            // way.
            if (e.IsSynchronous)
            {
                SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(getAllianceStationRequest);
            }
            else
            {
                MessageHandler.Instance.SendOperation(getAllianceStationRequest);
            }            
        }

        private void HandleGetContributionEvent(GetContributionEvent e)
        {
            // Only the event's target id goes to the server; the callback is invoked directly
            // rather than through Invoke, which behaves the same.
            MessageHandler.Instance.SendOperation(new GetContributionRequest(e.TargetId, delegate (short result, CommonData.EntityCommons.ContributionCommon contributionCommon) {
                if (result == (short)ErrorCode.Ok)
                {
                    e.CallBack(true, contributionCommon);
                }
                else
                {
                    e.CallBack(false, null);
                }
            }));
        }

        private void HandleGetPlayerStationRepairsEvent(GetPlayerStationRepairsEvent e)
        {
            // The request carries no id from the event, only the reply delegate; on success the
            // callback receives the repair id array unchanged.
            MessageHandler.Instance.SendOperation(new GetPlayerStationRepairsRequest(delegate(short result, System.Guid[] repairIds)
            {
                if (result == (short)ErrorCode.Ok)
                {
                    e.CallBack.Invoke(true, repairIds);
                }
                else
                {
                    e.CallBack.Invoke(false, null);
                }
            }));
        }

        private void HandleGetWarpGateChargeEvent(GetWarpGateChargeEvent e)
        {
            // Warp gate charge is always sent synchronously; the event offers no way to choose the
            // regular route.
            SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(new global::Combat.Network.Requests.AllianceStation.GetWarpGateChargeRequest(e.TargetStationId, delegate (short result, CommonData.EntityCommons.WarpGateChargeCommon common)
            {
                if (result == (short)ErrorCode.Ok)
                {
                    e.CallBack.Invoke(true, common);
                }
                else
                {
                    e.CallBack.Invoke(false, null);
                }
            }));
        }
    }
}
