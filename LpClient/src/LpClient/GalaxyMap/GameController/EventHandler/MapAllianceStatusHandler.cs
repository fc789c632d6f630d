/*
 * Reacts to four alliance events from the shared Events bus (create, join, leave, and being
 * kicked) by sending the matching server request where one applies and then rebuilding client
 * state. Each flow follows the same chain: recycle the current map area and clear the selection,
 * refetch the own player, replace ClientCache.OwnPlayer, then reinitialize or clear the alliance
 * caches and chat. It then switches back to the galaxy map and raises OnAllianceStatusAction.
 * Subscribe and Unsubscribe add and remove the same four listeners as a pair. The leave and kick
 * flows first wait for build mode to be unregistered before touching any state.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.NetworkCodes;
using Common.Enum;
using UnityEngine;
using Zenject;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GameSystems;
using LpClient.Utility.Generic;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.RelicIntroduction;
using LpClient.GameSystems.Campaign;
using LpClient.LoadScene;
using LpClient.Metrics;
using LpClient.Tutorial.PopupSystem;
using LpClient.ChatSystem;
using LpClient.Audio;
using LpClient.UIRevamped;
using LpClient.UIRevamped.StationUpgrade;

namespace LpClient.GalaxyMap.GameController.EventHandler
{
    public class MapAllianceStatusHandler: BaseEventHandler, IMapAllianceStatusHandler
    {
        /// <summary>
        /// Starts as a no-op lambda, so the Invoke calls at the end of each flow never hit a null
        /// delegate, even with no subscribers. Listeners get the action kind and the alliance id
        /// involved. For leave and kick, that is the id held before it was cleared.
        /// </summary>
        public event Action<AllianceStatusAction, Guid> OnAllianceStatusAction = (AllianceStatusAction a, Guid b) => { };

        /// <summary>
        /// Zenject constructor injection; both dependencies are only forwarded to the base handler.
        /// </summary>
        [Inject]
        public MapAllianceStatusHandler(
            MonoBehaviour unityObject,
            IPendingNetworkRequestHandler pendingNetworkRequestHandler)
            : base(unityObject, pendingNetworkRequestHandler)
        {
        }

        /// <summary>
        /// Registers one handler per alliance event. Calling it twice without Unsubscribe in
        /// between may register the handlers twice, depending on how Events stores listeners.
        /// </summary>
        public override void Subscribe()
        {
            Events.AddListener<AllianceCreateEvent>(HandleAllianceCreateEvent);
            Events.AddListener<AllianceJoinEvent>(HandleAllianceJoinEvent);
            Events.AddListener<AllianceLeaveEvent>(HandleAllianceLeaveEvent);
            Events.AddListener<AllianceGotKickedEvent>(HandleAllianceGotKickedEvent);
        }

        /// <summary>
        /// Passes the same method groups used in Subscribe. Delegates built from the same instance
        /// and method compare equal, so the removals can match the earlier registrations.
        /// </summary>
        public override void Unsubscribe()
        {
            Events.RemoveListener<AllianceCreateEvent>(HandleAllianceCreateEvent);
            Events.RemoveListener<AllianceJoinEvent>(HandleAllianceJoinEvent);
            Events.RemoveListener<AllianceLeaveEvent>(HandleAllianceLeaveEvent);
            Events.RemoveListener<AllianceGotKickedEvent>(HandleAllianceGotKickedEvent);
        }

        private void HandleAllianceCreateEvent(AllianceCreateEvent e)
        {
            // Create flow: the server request carries name, target area, cluster and gem amount.
            // The first lambda runs on success and the second on error, which receives an
            // ErrorCode and a byte.
            SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(
                new CreateAllianceRequest(
                    e.AllianceName,
                    e.AreaId,
                    e.ClusterId,
                    e.Gems,
                    resultCode =>
                    {
                        // Loading is turned on before the area teardown and the player reload that
                        // follow.
                        GameStateManager.Instance.ToggleLoading(true);

                        // Recycles the area the player occupied before creating, read from
                        // OwnPlayer while it still holds the old data; OwnPlayer is only replaced
                        // inside the GetPlayer callback below.
                        MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, (byte)ClientCache.OwnPlayer.AreaId);
                        ClientCache.CurrentSelectedGalaxyObjectCoordinate = null;

                        SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(
                            new GetPlayerRequest(
                                ClientCache.OwnPlayer.Id,
                                (resultCode2, player) =>
                                {
                                    // The caller learns of success as soon as the fresh player
                                    // arrives, before the alliance cache is rebuilt.
                                    e.CallBack.Invoke(true);
                                    ClientCache.OwnPlayer = (PlayerInfo)player;
                                    // The role is set to Leader because the player just founded
                                    // the alliance. Everything that reads OwnAllianceData waits
                                    // for this callback.
                                    ClientCache.AllianceCache.ReinitializeOwnAllianceData(
                                        AllianceRoleType.Leader,
                                        () =>
                                        {
                                            // Recycles the area named in the event, the one the
                                            // alliance was created in. The join flow instead takes
                                            // the area from the refetched player.
                                            MapManager.Instance.AreaHandler.RecycleArea(e.ClusterId, e.AreaId);
                                            InitializeAlliance(player);

                                            GameStateManager.Instance.SwitchState(LpClient.GameState.GameState.GalaxyMap, true);
                                            Sini.Instance.ShowFirstTimeMessage(SiniHelp.CreatedOwnAlliance, SoundName.CharacterVoice_Random);
                                            Events.Fire(new CampaignFindNewSetOfTargetEvent());

                                            MetricsWrapper.SetAllianceDimension(ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole);
                                            // Gem and resource spending is logged only on the
                                            // success path; the error handler logs nothing.
                                            RecordMetrics("allianceCreate", e.Gems, e.UsedResources);

                                            // Uses the alliance id from the refetched player,
                                            // since the event only carries the chosen name.
                                            OnAllianceStatusAction.Invoke(AllianceStatusAction.Create, player.AllianceId);
                                        });
                                }));
                    },
                    (ErrorCode errorCode, byte s) =>
                    {
                        // On failure, the target area is force-updated so the map reflects the
                        // server's real state before the caller is told.
                        MapManager.Instance.AreaHandler.ForceAreaUpdate(e.ClusterId, e.AreaId);
                        e.CallBack.Invoke(false);
                    }));
        }

        /// <summary>
        /// Logs one metric per positive cost component, keyed by prefix and metric name. For
        /// example, "allianceCreate" with gems 50 and a cost of Credit 0 and Plastic 200 logs
        /// "gemUsage:allianceCreate" 50, "resourceUsage:allianceCreate:gem" 50, and
        /// "resourceUsage:allianceCreate:plastic" 200. Zero or negative fields are skipped. Cost is
        /// dereferenced directly, so it must not be null.
        /// </summary>
        private void RecordMetrics(string metricName, int gems, ResourceGroupCommon cost)
        {
            if (gems > 0) {
                MetricsWrapper.LogMetrics("gemUsage:" + metricName, gems);
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":gem", gems);
            }
            if (cost.Credit > 0) {
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":credit", cost.Credit);
            }
            if (cost.Plastic > 0) {
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":plastic", cost.Plastic);
            }
            if (cost.Alloy > 0) {
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":alloy", cost.Alloy);
            }
            if (cost.Exo > 0) {
                MetricsWrapper.LogMetrics("resourceUsage:" + metricName + ":exo", cost.Exo);
            }
        }

        /// <summary>
        /// Join flow: the same structure as create, but by alliance id, with the Member role and
        /// extra setup for relics, gem donations and events.
        /// </summary>
        private void HandleAllianceJoinEvent(AllianceJoinEvent e)
        {
            SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(
                new JoinAllianceRequest(
                    e.TargetAllianceId,
                    resultCode =>
                    {
                        GameStateManager.Instance.ToggleLoading(true);

                        MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, (byte)ClientCache.OwnPlayer.AreaId);
                        ClientCache.CurrentSelectedGalaxyObjectCoordinate = null;

                        // The metric key distinguishes joining from an invite and joining
                        // directly; both are logged once the server has accepted the join.
                        if (e.JoinThroughInvite)
                        {
                            MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:joinThroughInvite");
                        }
                        else
                        {
                            MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:join");
                        }

                        SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(
                            new GetPlayerRequest(
                                ClientCache.OwnPlayer.Id,
                                (resultCode2, player) =>
                                {
                                    e.CallBack.Invoke(true);
                                    ClientCache.OwnPlayer = (PlayerInfo)player;
            
                                    // Member is the role assumed for a newly joined player; the
                                    // continuation below runs only after the cache is rebuilt.
                                    ClientCache.AllianceCache.ReinitializeOwnAllianceData(
                                        AllianceRoleType.Member,
                                        () =>
                                        {
                                            // Marks the new alliance's relics as seen so they do
                                            // not show up as newly introduced right after joining.
                                            MarkAllRelicsInAllianceAsSeen(e.TargetAllianceId);

                                            // Uses the refetched player's cluster and area, the
                                            // position after joining.
                                            MapManager.Instance.AreaHandler.RecycleArea(player.ClusterId, player.AreaId);
                                            InitializeAlliance(player);
                                            ClientCache.GemDonationCache.Initialize();
                                            
                                            // Requests the participating events so the event cache
                                            // is refreshed for the new alliance; the callback does
                                            // nothing with the result.
                                            ClientCache.EventCache.GetParticipatingEvents(
                                                delegate(EventDataCommon[] eventDatas)
                                                {
                                                    return;
                                                });

                                            GameStateManager.Instance.SwitchState(LpClient.GameState.GameState.GalaxyMap, true);
                                            Events.Fire(new CampaignFindNewSetOfTargetEvent());

                                            MetricsWrapper.SetAllianceDimension(ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole);

                                            // Reports the id from the event rather than from the
                                            // refetched player.
                                            OnAllianceStatusAction.Invoke(AllianceStatusAction.Join, e.TargetAllianceId);

                                        });
                                }));
                    },
                    (ErrorCode errorCode, byte s) =>
                    {
                        // Both target coordinates are nullable; the area is only force-updated
                        // when both are present.
                        if (e.TargetClusterId.HasValue && e.TargetAreaIndex.HasValue)
                        {
                            MapManager.Instance.AreaHandler.ForceAreaUpdate(e.TargetClusterId.Value, e.TargetAreaIndex.Value);
                        }

                        // Like the create flow's error handler, this one reports failure to the
                        // caller.
                        e.CallBack.Invoke(false);
                    }));
        }

        /// <summary>
        /// Shared by create and join. It reads OwnAllianceData, so it must run only after
        /// ReinitializeOwnAllianceData has completed, as both callers ensure. It wires area events,
        /// alliance and global chat, donations, toasts and raid loot to the current alliance.
        /// </summary>
        private static void InitializeAlliance(PlayerCommon player)
        {
            AllianceAreaEventListener.Instance.SubscribeToEvents();

            ChatChannelManager.Instance.InitializeAllianceChannel();

            ChatChannelManager.Instance.InitializeGlobalChat();

            DonationController.Instance.Initialize();

            // Toast notifications are bound to the alliance id taken from the refetched player.
            AllianceToastNotificationListener.Instance.Hook(player.AllianceId);

            // The loot of the new own alliance's raids won, as the login's data had it.
            ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.OnRaidDone += LootDelivery.LootDeliveryController.Instance.FetchRaidLoot;
        }

        /// <summary>
        /// Relics are marked inside the GetRelics callback, whenever that delivers the relic array.
        /// Only the relic ids are passed on.
        /// </summary>
        private void MarkAllRelicsInAllianceAsSeen(Guid targetAllianceId)
        {
            var allianceData = ClientCache.AllianceCache.GetAllianceData(targetAllianceId);
            allianceData.GetRelics(delegate(RelicCommon[] relics)
            {
                RelicIntroductionStatusLogic.MarkAllRelicsAsSeen(relics.Select((RelicCommon r) => r.RelicId).ToList());
            });
        }

        /// <summary>
        /// Leave flow: the whole sequence is wrapped in an action that runs only from the
        /// build-mode unregister callback. The success flag passed to that callback is ignored.
        /// </summary>
        private void HandleAllianceLeaveEvent(AllianceLeaveEvent e)
        {
            Action leaveAlliance = () =>
            {
                // Captured before any state changes, so the final status event can report which
                // alliance was left.
                var oldAllianceId = ClientCache.OwnPlayer.AllianceId;
                // Area event subscriptions are dropped before the request is sent, in contrast to
                // create and join, which subscribe only after the cache is rebuilt.
                AllianceAreaEventListener.Instance.UnsubscribeToEvents();

                SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(
                    new LeaveAllianceRequest(delegate(short resultCode)
                    {
                        e.CallBack.Invoke(true);

                        // Must run before AllianceId is reset two lines below, because the
                        // bookmark is looked up by the current alliance id.
                        SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(ClientCache.OwnPlayer.AllianceId);

                        ClientCache.OwnPlayer.AllianceId = Guid.Empty;
                        ClientCache.AllianceCache.LeaveAlliance();
                        
                        ClientCache.EventCache.RemoveAllianceEvents();

                        MapAllianceBuildModeManager.Instance.InitBuildButton();
                        ChatChannelManager.Instance.ClearAllianceChannel();


                        // Recycles the area at the pre-leave position. It is recycled again after
                        // the refetch, because the server may have moved the player.
                        MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, (byte)ClientCache.OwnPlayer.AreaId);
                        ClientCache.CurrentSelectedGalaxyObjectCoordinate = null;

                        SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(
                            new GetPlayerRequest(
                                ClientCache.OwnPlayer.Id,
                                (resultCode2, player) =>
                                {
                                    ClientCache.OwnPlayer = (PlayerInfo)player;
                            
                                    MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, (byte)ClientCache.OwnPlayer.AreaId);
                                    ChatChannelManager.Instance.InitializeAllianceChannel();
                                    ChatChannelManager.Instance.InitializeGlobalChat();

                                    DonationController.Instance.Initialize();
                                    
                            
                                    GameStateManager.Instance.SwitchState(LpClient.GameState.GameState.GalaxyMap, true);
                                    Events.Fire(new CampaignFindNewSetOfTargetEvent());

                            
                                    // Runs after LeaveAlliance, so the dimension reflects whatever
                                    // role the cache reports once the player is outside an
                                    // alliance.
                                    MetricsWrapper.SetAllianceDimension(ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole);

                                    OnAllianceStatusAction.Invoke(AllianceStatusAction.Leave, oldAllianceId);
                                }));
                    }));
            };
            MapAllianceBuildModeManager.Instance.UnregisterBuildModeWithCallBack(success => { leaveAlliance(); });
        }

        /// <summary>
        /// Kick flow: no leave request is sent, since the player is already out. It performs the
        /// same local cleanup as leave, refetches the player, and shows a popup telling them they
        /// are no longer in an alliance.
        /// </summary>
        private void HandleAllianceGotKickedEvent(AllianceGotKickedEvent e)
        {
            Action reload = () =>
            {
                MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, (byte)ClientCache.OwnPlayer.AreaId);
                ClientCache.CurrentSelectedGalaxyObjectCoordinate = null;

                // The bookmark removal reads AllianceId, so it must come before the reset a few
                // lines below.
                SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(ClientCache.OwnPlayer.AllianceId);

                // Saved before clearing so listeners learn which alliance the player was removed
                // from.
                var oldAllianceId = ClientCache.OwnPlayer.AllianceId;
                ClientCache.OwnPlayer.AllianceId = Guid.Empty;
                ClientCache.AllianceCache.LeaveAlliance();

                ClientCache.EventCache.RemoveAllianceEvents();

                MapAllianceBuildModeManager.Instance.InitBuildButton();
                ChatChannelManager.Instance.ClearAllianceChannel();

                SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(
                    new GetPlayerRequest(
                        ClientCache.OwnPlayer.Id,
                        (resultCode2, player) =>
                        {
                            ClientCache.OwnPlayer = (PlayerInfo)player;
                            
                            // Recycles the area at the refetched position, which may differ from
                            // the one recycled before the reload.
                            MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, (byte)ClientCache.OwnPlayer.AreaId);
                            
                            GameStateManager.Instance.SwitchState(LpClient.GameState.GameState.GalaxyMap, true);
                            
                            ChatChannelManager.Instance.InitializeAllianceChannel();
                            ChatChannelManager.Instance.InitializeGlobalChat();

                            Events.Fire(new CampaignFindNewSetOfTargetEvent());
                            SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.NoLongerInAlliance);

                            // Unlike the other three flows, the kick callback is optional and may
                            // be null.
                            if (e.CallBack != null)
                            {
                                e.CallBack.Invoke(true);
                            }

                            MetricsWrapper.SetAllianceDimension(ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole);

                            OnAllianceStatusAction.Invoke(AllianceStatusAction.Kicked, oldAllianceId);
                        }));
            };
            // As with leave, the reload waits for build mode to be unregistered and runs whatever
            // success value is reported.
            MapAllianceBuildModeManager.Instance.UnregisterBuildModeWithCallBack(success => { reload(); });
        }
    }
}
