/*
 * Turns alliance build-mode and role-change game events into server requests and reports each
 * outcome through the event's own callback. Subscribe registers the handlers on the shared
 * GameEvents bus and Unsubscribe removes the same ones, so the two are meant to be called in
 * pairs. Starting build mode first asks the server who holds the editor. If that is the own
 * player, it stops that session and then fires the original start event again, which repeats the
 * check from the beginning. Moving or creating objects extends the build-mode edit timer, and role
 * changes pick one request per target role.
 */
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using UnityEngine;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.Alliance;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.UIRevamped.AllianceInfo;
using Common;
using Common.Enum;
using CommonData;
using CommonData.TypeEnums;
using Combat.Network.Requests.StationBuilding;
using Combat.Network.Requests.AllianceRole;

namespace LpClient.GalaxyMap.GameController.EventHandler
{
    /// <summary>
    /// Event handler for alliance map editing and membership roles, built on BaseEventHandler with
    /// the Unity object and pending-request handler it is given.
    /// </summary>
    public class MapAllianceActivityHandler : BaseEventHandler
    {
        public MapAllianceActivityHandler(MonoBehaviour unityObject, IPendingNetworkRequestHandler pendingNetworkRequestHandler)
            : base(unityObject, pendingNetworkRequestHandler) { }

        /// <summary>
        /// Every listener added here has a matching removal in Unsubscribe, so adding one without
        /// the other leaves a stale handler on the shared bus.
        /// </summary>
        public override void Subscribe()
        {
            GameEvents.Events.AddListener<AllianceStartMapBuildModeEvent>(HandleAllianceStartMapBuildModeEvent);
            GameEvents.Events.AddListener<AllianceStopMapBuildModeEvent>(HandleAllianceStopMapBuildModeEvent);

            GameEvents.Events.AddListener<AllianceMoveObjectEvent>(HandleAllianceMoveObjectEvent);
            GameEvents.Events.AddListener<AllianceCreateStationEvent>(HandleAllianceCreateStationEvent);

            GameEvents.Events.AddListener<AllianceSetPlayerRoleEvent>(HandleAllianceSetPlayerRoleEvent);
        }

        public override void Unsubscribe()
        {
            GameEvents.Events.RemoveListener<AllianceStartMapBuildModeEvent>(HandleAllianceStartMapBuildModeEvent);
            GameEvents.Events.RemoveListener<AllianceStopMapBuildModeEvent>(HandleAllianceStopMapBuildModeEvent);

            GameEvents.Events.RemoveListener<AllianceMoveObjectEvent>(HandleAllianceMoveObjectEvent);
            GameEvents.Events.RemoveListener<AllianceCreateStationEvent>(HandleAllianceCreateStationEvent);

            GameEvents.Events.RemoveListener<AllianceSetPlayerRoleEvent>(HandleAllianceSetPlayerRoleEvent);
        }



        private void HandleAllianceStartMapBuildModeEvent(AllianceStartMapBuildModeEvent e)
        {
            // A loading display stays up while the requests run, and each branch that completes
            // below hides it again.
            var loadingContainer = LpClient.UIRevamped.UiSpawner.UiSpawner.Instance.Spawn<LoadScene.SynchronousLoadingDisplayer>(true);
            loadingContainer.SetState(true);

            MessageHandler.Instance.SendOperation(new GetEditorRequest(GameEvents.ClientCache.OwnPlayer.AllianceId, (status, editor) =>
            {
                // A non-null editor whose PlayerId is not Guid.Empty means someone holds the edit
                // session; an empty Guid counts as no editor.
                if (editor != null && editor.PlayerId != System.Guid.Empty)
                {
                    // The session belongs to this player, so it is stopped before build mode is
                    // started again.
                    if (editor.PlayerId == GameEvents.ClientCache.OwnPlayer.Id)
                    {
                        GameEvents.Events.Fire(new AllianceStopMapBuildModeEvent
                        {
                            CallBack = (stopSucceeded) =>
                            {
                                if (stopSucceeded)
                                {
                                    // Firing the same event object runs this handler again from
                                    // the editor query and carries the original CallBack with it.
                                    // The second run spawns its own loading display, and this one
                                    // is hidden only after the second run has started.
                                    GameEvents.Events.Fire(e);
                                    loadingContainer.SetState(false);
                                }
                                else
                                {
                                    // If the stop fails, the start request reports false and no
                                    // new edit session is requested.
                                    e.CallBack(false);
                                    loadingContainer.SetState(false);
                                }
                            }
                        });
                    }
                    else
                    {
                        // Another player is editing, so only the popup reports this outcome; the
                        // event's CallBack is not called in this branch.
                        PopupSpawner.Instance.SpawnOneButtonPopup(PopupType.ConcurrentEditLayout);
                        loadingContainer.SetState(false);
                    }
                }
                else if (AlliancePermission.IsAllowedToBuild(null))
                {
                    // Reached only when nobody holds the editor and AlliancePermission allows
                    // building. A result of 0 reports true and any other code reports false, and
                    // both metrics are logged whatever the result.
                    MessageHandler.Instance.SendOperation(new StartEditModeRequest(GameEvents.ClientCache.AllianceCache.OwnAllianceData.AllianceId, (result) =>
                    {
                        MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:startGalaxyMapEdit", null);
                        MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:startGalaxyMapEdit", null);
                        e.CallBack(result == 0);
                        loadingContainer.SetState(false);
                    }, (error, subCode) =>
                    {
                        e.CallBack(false);
                        loadingContainer.SetState(false);
                    }));
                }
                else
                {
                    // No current editor and no build permission, so the request fails without
                    // contacting the server again.
                    e.CallBack(false);
                    loadingContainer.SetState(false);
                }
            }, (errorCode, errorSubCode) =>
            {
                // A network error on the editor query ends the attempt with false.
                e.CallBack(false);
                loadingContainer.SetState(false);
            }));
        }

        private void HandleAllianceStopMapBuildModeEvent(AllianceStopMapBuildModeEvent e)
        {
            // Sent through the synchronous handler. The callback reports true only for result 0,
            // and no error delegate is passed here.
            SingletonMonoBehaviourSimple<LoadScene.SynchronousMessageHandler>.Instance.SendSynchronousOperation(new StopEditModeRequest(GameEvents.ClientCache.AllianceCache.OwnAllianceData.AllianceId, (result) =>
            {
                e.CallBack(result == 0);
            }));
        }



        /// <summary>
        /// Extends the build mode edit timer and reports whether the server moved the object.
        /// </summary>
        private void HandleAllianceMoveObjectEvent(AllianceMoveObjectEvent e)
        {
            // The edit timer is extended for every move result, whether it succeeded or failed,
            // and always before the caller is told. Success means the short result equals
            // ErrorCode.Ok.
            MessageHandler.Instance.SendOperation(new MoveInAllianceRequest(e.TargetId, e.DestinationSlotIndex, (moveResult) =>  {
                MapAllianceBuildModeManager.Instance.ExtendMaxEditTime();
                e.CallBack(moveResult == (short)Common.NetworkCodes.ErrorCode.Ok);
            }));
        }

        private void HandleAllianceCreateStationEvent(AllianceCreateStationEvent e)
        {
            // Creation goes through the cached own-alliance data, which owns the request and
            // passes back the new station and galaxy object.
            OwnAllianceDataCache ownAlliance = GameEvents.ClientCache.AllianceCache.OwnAllianceData;

            ownAlliance.CreateStation(e.AllianceStationType, e.SlotIndex, (allianceStationCommon, galaxyObjectCommon) =>
            { 
                // As with moves, creating a station extends the build-mode edit time.
                MapAllianceBuildModeManager.Instance.ExtendMaxEditTime();
                // The donation controller is initialized again after each new station, before the
                // caller is notified.
                Singleton<UIRevamped.StationUpgrade.DonationController>.Instance.Initialize();
                // The event callback takes the galaxy object before the station, which is the
                // reverse of the order the lambda receives them.
                e.CallBack(true, galaxyObjectCommon, allianceStationCommon);
            });
        }

        private void HandleAllianceSetPlayerRoleEvent(AllianceSetPlayerRoleEvent e)
        {
            var synchronousMessageHandler = SingletonMonoBehaviourSimple<LoadScene.SynchronousMessageHandler>.Instance;

            // The target role selects the request, and Constructor also depends on IsPromotion. A
            // role value with no case here sends nothing and calls neither callback. Each request
            // takes a delegate that calls e.callBack(true) whatever the result, and
            // e.ReverseCallBack as its second delegate.
            switch (e.NewRole)
            {
                case AllianceRoleType.Leader:
                    synchronousMessageHandler.SendSynchronousOperation(new AssignLeaderRequest(e.PlayerId, (result) =>
                    {
                        MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:assignLeader", null);
                        MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:assignLeader", null);
                        e.callBack(true);
                    }, e.ReverseCallBack));
                    break;
                case AllianceRoleType.Constructor:
                    if (e.IsPromotion)
                    {
                        synchronousMessageHandler.SendSynchronousOperation(new PromoteToConstructorRequest(e.PlayerId, (result) =>
                        {
                            MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:promoteToConstructor", null);
                            MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:promoteToConstructor", null);
                            e.callBack(true);
                        }, e.ReverseCallBack));
                    }
                    else
                    {
                        synchronousMessageHandler.SendSynchronousOperation(new DemoteToConstructorRequest(e.PlayerId, (result) =>
                        {
                            MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:demoteToConstructor", null);
                            MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:demoteToConstructor", null);
                            e.callBack(true);
                        }, e.ReverseCallBack));
                    }
                    break;
                case AllianceRoleType.Member:
                    // Member always goes through the demote request, so there is no separate
                    // promote-to-member path here.
                    synchronousMessageHandler.SendSynchronousOperation(new DemoteToMemberRequest(e.PlayerId, (result) =>
                    {
                        MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:promoteToMember", null);
                        MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:promoteToMember", null);
                        e.callBack(true);
                    }, e.ReverseCallBack));
                    break;
                case AllianceRoleType.Officer:
                    synchronousMessageHandler.SendSynchronousOperation(new PromoteToOfficerRequest(e.PlayerId, (result) =>
                    {
                        MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:promoteOfficer", null);
                        MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:promoteOffcier", null);
                        e.callBack(true);
                    }, e.ReverseCallBack));
                    break;
                case AllianceRoleType.KickMember:
                    // Kicking shares the role event, with KickMember as the target role, and
                    // removes the player through KickFromAllianceRequest.
                    synchronousMessageHandler.SendSynchronousOperation(new KickFromAllianceRequest(e.PlayerId, (result) =>
                    {
                        MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:kick", null);
                        MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:kick", null);
                        e.callBack(true);
                    }, e.ReverseCallBack));
                    break;
            }
        }
    }
}
