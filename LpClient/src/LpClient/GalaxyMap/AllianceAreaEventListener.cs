/*
 * Keeps the client's map and alliance cache in step with pushes from the player's own alliance
 * channel. The singleton Instance registers one handler per push event through SubscribeToEvents
 * and removes them through UnsubscribeToEvents. Station and relic pushes write the new state into
 * the matching galaxy object, redraw it and mirror the state into the alliance cache. Pushes that
 * change what the area holds instead invalidate the cached own area and fire
 * MapFetchHomeAllianceEvent. When the player is viewing the changed object, ReloadStateIfNeeded
 * shows a popup whose accept button re-enters the current game state.
 */
using System;
using System.Linq;
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Utility.Generic;
using LpClient.ChatSystem;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;
using LpClient.UIRevamped;

namespace LpClient.GalaxyMap
{
    public class AllianceAreaEventListener
    {
        /// <summary>
        /// The constructor is private, so this is the only instance; handlers are always added and
        /// removed on this same object, so -= matches what += added.
        /// </summary>
        private static readonly AllianceAreaEventListener _instance = new AllianceAreaEventListener();

        private AllianceAreaEventListener()
        {
        }

        public static AllianceAreaEventListener Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Does nothing when the player is in no alliance.
        /// </summary>
        public void SubscribeToEvents()
        {
            if (ClientCache.IsInAlliance)
            {
                var pushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId);
                
                // Removing first keeps repeated calls from registering each handler twice.
                Unsubscribe(pushChannel);
                Subscribe(pushChannel);
            }
        }

        /// <summary>
        /// Looks the channel up by the AllianceId at call time, so it has to run before that ID
        /// changes to reach the channel that was subscribed.
        /// </summary>
        public void UnsubscribeToEvents()
        {
            if (ClientCache.IsInAlliance)
            {
                var pushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId);

                Unsubscribe(pushChannel);
            }
        }

        /// <summary>
        /// Each line here needs a matching removal in Unsubscribe, otherwise the handler stays on
        /// the channel after UnsubscribeToEvents.
        /// </summary>
        private void Subscribe(AlliancePushChannel pushChannel)
        {
            //Structure Pushes
            pushChannel.OnStationDeactivated += HandleStationDeactivated;
            pushChannel.OnStationActivated += HandleStationActivated;
            pushChannel.OnStationUnderAttack += HandleStationUnderAttack;
            // Pushes wired to the invalidate methods change what the area holds, so the area is
            // refetched instead of edited in place.
            pushChannel.OnStationBuildStarted += InvalidateOwnAllianceAreaCache;
            pushChannel.OnStationBuildFinished += HandleStationBuildFinished;
            pushChannel.OnStationUpgradeStarted += HandleStationUpgradeStarted;
            pushChannel.OnStationUpgradeFinished += HandleStationUpgradeFinished;
            pushChannel.OnStationRepairStarted += HandleStationRepairStarted;
            pushChannel.OnStationRepairFinished += HandleStationRepairFinished;

            //Relict Pushes
            pushChannel.OnRelicActivated += HandleRelicActivated;
            pushChannel.OnRelicDeactivated += HandleRelicDeactivated;
            pushChannel.OnRelicUnderAttack += HandleRelicUnderAttack;
            pushChannel.OnRelicSold += InvalidateOwnAllianceAreaCache;
            pushChannel.OnRelicStolen += InvalidateOwnAllianceAreaCache;
            pushChannel.OnRelicAcquired += InvalidateOwnAllianceAreaCache;

            //Defender Pushes
            pushChannel.OnDefenderStationRaidLost += HandleDefenderStationRaidLost;
            // Relic raids, won or lost, reload relic data; a won station raid reloads station
            // data, while a lost one only marks the station state.
            pushChannel.OnDefenderRelicRaidLost += InvalidateRelics;
            pushChannel.OnDefenderStationRaidWon += InvalidateStations;
            pushChannel.OnDefenderRelicRaidWon += InvalidateRelics;

            //Player Pushes
            pushChannel.OnPlayerLeave += HandlePlayerLeft;
            pushChannel.OnPlayerKicked += HandlePlayerLeft;
            pushChannel.OnPlayerJoin += InvalidateOwnAllianceAreaCache;
            pushChannel.OnPlayerPromoted += HandleUpdatePlayerRole;
            pushChannel.OnPlayerDemoted += HandleUpdatePlayerRole;
        }

        private void Unsubscribe(AlliancePushChannel pushChannel)
        {
            pushChannel.OnStationDeactivated -= HandleStationDeactivated;
            pushChannel.OnStationActivated -= HandleStationActivated;
            pushChannel.OnStationUnderAttack -= HandleStationUnderAttack;
            pushChannel.OnStationBuildStarted -= InvalidateOwnAllianceAreaCache;
            pushChannel.OnStationBuildFinished -= HandleStationBuildFinished;
            pushChannel.OnStationUpgradeStarted -= HandleStationUpgradeStarted;
            pushChannel.OnStationUpgradeFinished -= HandleStationUpgradeFinished;
            pushChannel.OnStationRepairStarted -= HandleStationRepairStarted;
            pushChannel.OnStationRepairFinished -= HandleStationRepairFinished;

            pushChannel.OnRelicActivated -= HandleRelicActivated;
            pushChannel.OnRelicDeactivated -= HandleRelicDeactivated;
            pushChannel.OnRelicUnderAttack -= HandleRelicUnderAttack;
            pushChannel.OnRelicSold -= InvalidateOwnAllianceAreaCache;
            pushChannel.OnRelicStolen -= InvalidateOwnAllianceAreaCache;
            pushChannel.OnRelicAcquired -= InvalidateOwnAllianceAreaCache;

            pushChannel.OnDefenderStationRaidLost -= HandleDefenderStationRaidLost;
            pushChannel.OnDefenderRelicRaidLost -= InvalidateRelics;

            pushChannel.OnDefenderStationRaidWon -= InvalidateStations;
            pushChannel.OnDefenderRelicRaidWon -= InvalidateRelics;

            pushChannel.OnPlayerLeave -= HandlePlayerLeft;
            pushChannel.OnPlayerKicked -= HandlePlayerLeft;
            pushChannel.OnPlayerJoin -= InvalidateOwnAllianceAreaCache;
            pushChannel.OnPlayerPromoted -= HandleUpdatePlayerRole;
            pushChannel.OnPlayerDemoted -= HandleUpdatePlayerRole;
        }

        /// <summary>
        /// Drops the alliance's station data, then the cached own area.
        /// </summary>
        private void InvalidateStations(ChatMessageBase c = null)
        {
            ClientCache.AllianceCache.OwnAllianceData.InvalidateStations();
            InvalidateOwnAllianceAreaCache(c);
        }

        private void InvalidateRelics(ChatMessageBase c = null)
        {
            ClientCache.AllianceCache.OwnAllianceData.InvalidateRelics();            
            InvalidateOwnAllianceAreaCache(c);
        }

        /// <summary>
        /// The message argument is not read; its default lets pushes and direct calls share this
        /// method. Invalidates the area cached for the own player's cluster and area IDs, then
        /// fires MapFetchHomeAllianceEvent.
        /// </summary>
        private void InvalidateOwnAllianceAreaCache(ChatMessageBase c = null)
        {
            MapManager.Instance.CacheRepository.InvalidateAreaCache(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
            Events.Fire(new MapFetchHomeAllianceEvent());
        }

        private void HandlePlayerLeft(PlayerActionPushMessageAdapter pushmessage)
        {
            // Only a leave or kick of the own player, while the cache still shows alliance
            // membership, fires AllianceGotKickedEvent; any other member, or a repeat after
            // membership is gone, just refreshes the area.
            if (pushmessage.PlayerId == ClientCache.OwnPlayer.Id && ClientCache.AllianceCache.OwnAllianceData.IsInAlliance)
            {
                Events.Fire(new AllianceGotKickedEvent());
            }
            else
            {
                InvalidateOwnAllianceAreaCache();
            }
        }

        private void HandleStationDeactivated(AllianceStationPushMessageAdapter pushMessage)
        {
            UpdateStationState(pushMessage.StationId, StationState.Deactivated);
        }

        private void HandleStationActivated(AllianceStationPushMessageAdapter pushMessage)
        {
            UpdateStationState(pushMessage.StationId, StationState.Active);
        }

        private void HandleStationUnderAttack(AllianceStationPushMessageAdapter pushmessage)
        {
            UpdateStationState(pushmessage.StationId, StationState.UnderAttack);
        }

        private void HandleStationRepairStarted(AllianceStationPushMessageAdapter pushmessage)
        {
            UpdateStationState(pushmessage.StationId, StationState.Repairing);
        }

        /// <summary>
        /// Finishing a repair returns the station to Active, the same state an activation push
        /// sets.
        /// </summary>
        private void HandleStationRepairFinished(AllianceStationPushMessageAdapter pushmessage)
        {
            UpdateStationState(pushmessage.StationId, StationState.Active);
        }

        /// <summary>
        /// Marks the station as upgrading and redraws it; the popup check uses the ID stored on the
        /// object.
        /// </summary>
        private void HandleStationUpgradeStarted(AllianceStationPushMessageAdapter pushMessage)
        {
            var go = MapManager.Instance.ObjectRepositoryExtensionOwn.GetGalaxyObjectFromAllianceArea(pushMessage.StationId);
            go.Data.StationCommon.IsUpgrading = true;
            go.UpdateStation();
            var targetId = go.Data.StationCommon.Id;
            ReloadStateIfNeeded(targetId);
        }

        /// <summary>
        /// A finished build always sets level 1 and, unlike the other station handlers, never
        /// spawns the reload popup.
        /// </summary>
        private void HandleStationBuildFinished(AllianceStationPushMessageAdapter pushMessage)
        {
            var go = MapManager.Instance.ObjectRepositoryExtensionOwn.GetGalaxyObjectFromAllianceArea(pushMessage.StationId);
            go.Data.StationCommon.IsUpgrading = false;
            go.Data.StationCommon.Level = 1;
            go.UpdateStation();
        }

        private void HandleStationUpgradeFinished(AllianceStationPushMessageAdapter pushMessage)
        {
            var go = MapManager.Instance.ObjectRepositoryExtensionOwn.GetGalaxyObjectFromAllianceArea(pushMessage.StationId);
            go.Data.StationCommon.IsUpgrading = false;
            // The new level comes from the push's Value.
            go.Data.StationCommon.Level = pushMessage.Value;
            // A refining point invalidates and refetches the own area instead of being redrawn in
            // place; other station types are only redrawn.
            if (go.Data.StationCommon.SubType == (int) StationTypeEnum.RefiningPoint)
            {
                InvalidateOwnAllianceAreaCache();
            }
            else
            {
                go.UpdateStation();
            }

            var targetId = go.Data.StationCommon.Id;
            ReloadStateIfNeeded(targetId);
        }

        private void HandleDefenderStationRaidLost(AllianceStationPushMessageAdapter pushMessage)
        {
            // Losing a station raid as defender marks the station WonByAttacker.
            UpdateStationState(pushMessage.StationId, StationState.WonByAttacker);
        }

        /// <summary>
        /// Writes the state into the map object, redraws it and mirrors it into the alliance cache,
        /// so both agree before the popup check.
        /// </summary>
        private void UpdateStationState(Guid stationId, StationState state)
        {
            var go = MapManager.Instance.ObjectRepositoryExtensionOwn.GetGalaxyObjectFromAllianceArea(stationId);
            go.Data.StationCommon.State = (int) state;
            go.UpdateStation();
            ClientCache.AllianceCache.OwnAllianceData.SetStationState(stationId, state);
            ReloadStateIfNeeded(stationId);
        }

        private void HandleRelicActivated(AllianceRelicPushMessageAdapter pushMessage)
        {
            UpdateRelicState(pushMessage.RelicId, RelicState.Active);
        }

        private void HandleRelicDeactivated(AllianceRelicPushMessageAdapter pushMessage)
        {
            UpdateRelicState(pushMessage.RelicId, RelicState.Deactivated);
        }

        private void HandleRelicUnderAttack(AllianceRelicPushMessageAdapter pushMessage)
        {
            UpdateRelicState(pushMessage.RelicId, RelicState.UnderAttack);
        }

        /// <summary>
        /// Same steps as UpdateStationState; isRelic true picks the relic popup type.
        /// </summary>
        private void UpdateRelicState(Guid relicId, RelicState state)
        {
            var go = MapManager.Instance.ObjectRepositoryExtensionOwn.GetGalaxyObjectFromAllianceArea(relicId);
            go.Data.RelicCommon.State = (int) state;
            go.UpdateRelic();
            ClientCache.AllianceCache.OwnAllianceData.SetRelicState(relicId, state);
            ReloadStateIfNeeded(relicId, true);
        }
  
        /// <summary>
        /// Handles promotions and demotions alike; the push carries the target's new role.
        /// </summary>
        private void HandleUpdatePlayerRole(AlliancePlayerPromotionPushMessageAdapter pushMessage)
        {
            // Promoting someone else to Commander first shows the current commander as
            // MajorGeneral. Example: A is Commander and B is promoted, so A becomes MajorGeneral
            // and then B becomes Commander; a push naming A itself changes nobody else.
            if (pushMessage.AllianceRole == AllianceRoleType.Commander)
            {
                AllianceMemberCommon oldCommander = null;
                // With no cached member list, no old commander is looked up and only the target is
                // updated.
                if (ClientCache.AllianceCache.OwnAllianceData.Members != null)
                {
                    oldCommander = ClientCache.AllianceCache.OwnAllianceData.Members.FirstOrDefault(m => m.RoleType == (int) AllianceRoleType.Commander);
                }

                if (oldCommander != null && oldCommander.PlayerId != pushMessage.TargetPlayerId)
                {
                    UpdatePlayerAllianceRole(oldCommander.PlayerId, AllianceRoleType.MajorGeneral);
                }
            }

            UpdatePlayerAllianceRole(pushMessage.TargetPlayerId, pushMessage.AllianceRole);
        }
   
        /// <summary>
        /// Finds the member's map object by player ID, stores the role as a byte, refreshes its
        /// member display and then the user info display.
        /// </summary>
        private void UpdatePlayerAllianceRole(Guid playerId, AllianceRoleType role)
        {
            var go = MapManager.Instance.ObjectRepositoryExtensionOwn.GetGalaxyObjectFromAllianceArea(playerId);
            go.Data.AllianceMemberCommon.RoleType = (byte) role;
            go.UpdateMemberCommon();
            UserInfoDisplayer.Instance.DisplayInfos();
        }

        /// <summary>
        /// Acts only in the View or None game state, and only when the changed object is the one
        /// currently selected; any other case does nothing.
        /// </summary>
        private static void ReloadStateIfNeeded(Guid targetId, bool isRelic = false)
        {
            var currentState = GameStateManager.Instance.CurrentState();
            if (currentState == GameState.GameState.View || currentState == GameState.GameState.None)
            {
                if (ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId == targetId)
                {
                    // Relics get DeactivationPopup, stations StationDeactivationPopup.
                    var popupType = isRelic ? PopupType.DeactivationPopup : PopupType.StationDeactivationPopup;
                    var popup = PopupSpawner.Instance.SpawnOneButtonPopup(popupType);
                    popup.IsClosingOverlayEnabled = false;
                    // The lambda captures the state read at spawn time, so accepting calls
                    // SwitchState with View or None and true, even if the state has changed since.
                    popup.AcceptButton.onClick.Add(new EventDelegate(() => { GameStateManager.Instance.SwitchState(currentState, true); }));
                }
            }
        }
    }  
}
