/*
 * Turns alliance relic actions into synchronous server requests while this component is enabled:
 * activating, deactivating, starting a raid and selling. Each handler builds a request from the
 * event's fields and hands it a reply lambda. That lambda logs metrics first, then updates
 * client-side state such as the alliance chat, the own relic state on the map, alliance credit and
 * cached relic or area data. The outcome goes back through the event's own callback. OnEnable and
 * OnDisable add and remove the same four handlers, so the component only reacts while it is
 * active.
 */
using Combat.Network.Requests.Relic;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using LpClient.Metrics;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.LoadScene;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers.Alliance
{
    public class RelicManagementSubscriber : MonoBehaviour
    {
        /// <summary>
        /// Each listener added here has a matching RemoveListener in OnDisable; adding a handler in
        /// one method without the other would keep a reference to a disabled component.
        /// </summary>
        private void OnEnable()
        {
            Events.AddListener<RelicActivateEvent>(HandleRelicActivate);
            Events.AddListener<RelicDeactivateEvent>(HandleRelicDeactivate);
            Events.AddListener<RelicStartRaidEvent>(handleEvent);
            Events.AddListener<AllianceSellRelicEvent>(HandleAllianceSellRelicEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<RelicActivateEvent>(HandleRelicActivate);
            Events.RemoveListener<RelicDeactivateEvent>(HandleRelicDeactivate);
            Events.RemoveListener<RelicStartRaidEvent>(handleEvent);
            Events.RemoveListener<AllianceSellRelicEvent>(HandleAllianceSellRelicEvent);
        }

        private void HandleRelicActivate(RelicActivateEvent e)
        {
            // The reply callback runs whatever the status is, so metrics are always logged; the
            // chat line and the Open state are applied only when status is zero, and the callback
            // argument reports failure.
            SynchronousMessageHandler.Instance.SendSynchronousOperation(new ActivateRelicRequest(e.RelicId,
                PusherWrapper.Instance.SocketId, (status) =>
                {
                    // Unlike the other handlers here, the target suffix uses e.Relic rather than a
                    // relic type field.
                    MetricsWrapper.LogMetrics("relic:action:activate:target:" + e.Relic);
                    MetricsWrapper.LogMetricsWithPlanetLevel("relic:action:activate");
                    MetricsWrapper.LogMetricsWithAllianceRole("relic:action:activate");
                    if (status != 0)
                    {
                        e.callBack(false);
                        return;
                    }

                    // The channel is looked up by the own player's alliance id with an empty
                    // second argument; the chat entry is built from the relic id, the relic and
                    // the own player's name.
                    AlliancePushChannel channel =
                        PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId, string.Empty);
                    channel.AddChatMessageLocally(new ActivateRelicPushMessageAdapter(
                        new AllianceRelicPushMessage(e.RelicId, e.Relic,
                            ClientCache.OwnPlayer.Name)));
                    
                    MapManager.Instance.ObjectRepositoryExtensionOwn.UpdateOwnRelic(e.RelicId, RelicState.Open);
                    
                    // Status is always zero at this point because of the early return, so this
                    // passes true.
                    e.callBack(status == 0);
                }));
        }

        private void HandleRelicDeactivate(RelicDeactivateEvent e)
        {
            // This mirrors activation. Here the local relic is set to Closed, again only when
            // the status is zero.
            SynchronousMessageHandler.Instance.SendSynchronousOperation(new DeactivateRelicRequest(e.RelicId,
                PusherWrapper.Instance.SocketId, (status) =>
                {
                    MetricsWrapper.LogMetrics("relic:action:deactivate:target:" + e.Relic);
                    MetricsWrapper.LogMetricsWithPlanetLevel("relic:action:deactivate");
                    MetricsWrapper.LogMetricsWithAllianceRole("relic:action:deactivate");
                    if (status != 0)
                    {
                        e.callBack(false);
                        return;
                    }

                    AlliancePushChannel channel =
                        PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId, string.Empty);
                    channel.AddChatMessageLocally(new DeactivateRelicPushMessageAdapter(
                        new AllianceRelicPushMessage(e.RelicId, e.Relic,
                            ClientCache.OwnPlayer.Name)));
                    
                    // Closed is written only after the zero-status check, so a failed deactivation
                    // leaves the local relic state untouched.
                    MapManager.Instance.ObjectRepositoryExtensionOwn.UpdateOwnRelic(e.RelicId, RelicState.Closed);
                    
                    e.callBack(status == 0);
                }));
        }

        /// <summary>
        /// Unlike activation and deactivation, this reply lambda has no status check: metrics and
        /// the alliance credit cost are logged for every reply, and the outcome is reported only
        /// through status == 0.
        /// </summary>
        private void handleEvent(RelicStartRaidEvent e)
        {
            SynchronousMessageHandler.Instance.SendSynchronousOperation(new StartAllianceRaidRequest(e.RelicId,
                e.AllianceId, true, (status, common) =>
                {
                    MetricsWrapper.LogMetrics("alliance:action:startRaid:target:" + e.RelicType);
                    MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:startRaid");
                    MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:startRaid");

                    MetricsWrapper.LogMetrics("resourceUsage:startRaid:allianceCredit",
                        e.AllianceCreditCost);

                    // The raid data from the reply is stored on the event before callBack runs, so
                    // the listener can read callBackRaidCommon inside its callback; swapping these
                    // two lines would hand it stale data.
                    e.callBackRaidCommon = common;
                    e.callBack(status == 0);
                }));
        }

        private void HandleAllianceSellRelicEvent(AllianceSellRelicEvent e)
        {
            // The first lambda is the handler for the reply and takes no decision on status;
            // e.ReverseCallBack is passed to the request as a second, separate callback.
            SynchronousMessageHandler.Instance.SendSynchronousOperation(new SellRelicRequest(e.TargetId,
                (short status) =>
                {
                    MetricsWrapper.LogMetrics("relic:action:sell:target:" + e.RelicType);
                    MetricsWrapper.LogMetricsWithPlanetLevel("relic:action:sell");
                    MetricsWrapper.LogMetricsWithAllianceRole("relic:action:sell");

                    // Credit is added locally from the configured compensation for this relic
                    // type, and the relic list is marked stale so it is fetched again.
                    int compensation = Common.Constants.Conf.Instance.GetRelicCompensation(e.RelicType);
                    ClientCache.AllianceCache.OwnAllianceData.AddAllianceCredit(compensation);
                    ClientCache.AllianceCache.OwnAllianceData.InvalidateRelics();
                    e.callBack(true);
                    // The area cache for the player's own cluster and area is cleared after the
                    // callback has already run.
                    MapManager.Instance.CacheRepository.InvalidateAreaCache(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
                }, e.ReverseCallBack));
        }
    }
}
