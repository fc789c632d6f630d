/*
 * Watches the alliance push channel for the end of a raid the own alliance is making on one
 * station or relic, and leaves the view when it ends. The constructor takes over from any handler
 * an earlier instance left subscribed and attaches the won and lost handlers. It also schedules an
 * alarm at the raid's end time that refreshes the attacker raid cache. A won or lost message for
 * the watched target unsubscribes, stops both refreshers, forces an update of the raid's map area
 * and marks the raid completed. It then shows a one-button popup whose accept button returns to
 * the View state; a win also force-kills the main building first.
 */
using System;
using Common;
using Common.Constants;
using Common.Localization;
using CommonData.EntityCommons;
using JetBrains.Annotations;
using LpClient.AllianceStation;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using LpClient.BuildingSystem.Building;
using LpClient.GameSystems;

namespace LpClient.ViewState
{
    public class ViewAttackerRaidEndingHandler : ViewRaidEndingHandlerBase
    {
        /// <summary>
        /// Id of the station or relic being viewed; push messages carrying any other id are
        /// ignored.
        /// </summary>
        private readonly Guid _targetId;
        private readonly AllianceRaidCommon _attackerRaid;

        private readonly AlliancePushChannel _pushChannel;

        /// <summary>
        /// Shared by all instances and points at the one whose handlers are attached, so at most
        /// one instance reacts to these pushes.
        /// </summary>
        private static ViewAttackerRaidEndingHandler _subscribed;

        public ViewAttackerRaidEndingHandler(
            Guid currentTargetId,
            AllianceRaidCommon attackerRaid, 
            StationRaidRefresher raidRefresher, 
            StationHealthRefresher healthRefresher) 
            : base(raidRefresher, healthRefresher)
        {
            _attackerRaid = attackerRaid;
            _targetId = currentTargetId;

            // The channel is looked up by the own alliance id, so the handlers receive that
            // alliance's raid pushes and must filter them by target.
            _pushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId, string.Empty);

            // Station and relic events share overloaded handlers. They stay subscribed until the
            // raid ends, OnAttackStart runs or a newer handler replaces this one.
            if (_subscribed != null)
            {
                _subscribed.Unsubscribe();
            }
            _subscribed = this;

            _pushChannel.OnAttackerStationRaidWon += Handle;
            _pushChannel.OnAttackerRelicRaidWon += Handle;
            _pushChannel.OnAttackerStationRaidLost += HandleLost;
            _pushChannel.OnAttackerRelicRaidLost += HandleLost;

            // Raid end is start time plus the configured length: a 600 second length on a raid
            // started at 12:00:00 gives 12:10:00.
            var endTime = attackerRaid.StartTime + TimeSpan.FromSeconds(Conf.Instance.AllianceRaidConstant.RaidLengthSeconds);

            // The alarm is keyed by the raid target, and its only effect is to refresh the
            // attacker raid cache, with an empty callback.
            SingletonMonoBehaviourSimple<AlarmService>.Instance
                .ScheduleAlarm(attackerRaid.TargetId, endTime, 
                    () => ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.GetAttackerRaid(() => {}));
        }

        private void HandleLost(AllianceStationPushMessageAdapter pushmessage)
        {
            if (_targetId == pushmessage.StationId)
            {
                HandleRaidLost(pushmessage.Message);
            }
        }

        private void HandleLost(AllianceRelicPushMessageAdapter pushmessage)
        {
            if (_targetId == pushmessage.RelicId)
            {
                HandleRaidLost(pushmessage.Message);
            }
        }

        private void Handle(AllianceRelicPushMessageAdapter pushmessage)
        {
            if (_targetId == pushmessage.RelicId)
            {
                HandleRaidWon(pushmessage.Message);
            }
        }

        [UsedImplicitly]
        private void Handle(AllianceStationPushMessageAdapter pushmessage)
        {
            if (_targetId == pushmessage.StationId)
            {
                HandleRaidWon(pushmessage.Message);
            }
        }

        private void HandleRaidWon(string message)
        {
            // Unsubscribing first means a repeated push for the same raid no longer reaches this
            // instance.
            Unsubscribe();
            RaidRefresher.StopRefresh();
            HealthRefresher.StopRefresh();

            // Only a win force-kills the main building; the lost path leaves the buildings as they
            // are.
            BuildingManager.instance.ForceKillMain();

            // The map area and the raid cache are updated at once, without waiting for the
            // scheduled alarm.
            MapManager.Instance.AreaHandler.ForceAreaUpdate(_attackerRaid.ClusterId, _attackerRaid.AreaId);
            ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.MarkAttackerRaidCompleted(_targetId);

            var popupContentLocalizationData = new PopupContentLocalizationData
            {
                Title = LocalizationManager.Instance.UITexts.Victory,
                Content = message,
                Button1Text = LocalizationManager.Instance.UITexts.Ok,
            };

            var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(popupContentLocalizationData);

            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                GameStateManager.Instance.SwitchState(GameState.GameState.View, true);
            }));

            // The closing overlay is turned off for this popup, leaving the accept button to
            // trigger the switch back to View.
            popup.IsClosingOverlayEnabled = false;
        }

        private void HandleRaidLost(string message)
        {
            Unsubscribe();
            RaidRefresher.StopRefresh();
            HealthRefresher.StopRefresh();

            MapManager.Instance.AreaHandler.ForceAreaUpdate(_attackerRaid.ClusterId, _attackerRaid.AreaId);
            ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.MarkAttackerRaidCompleted(_targetId);

            var popupContentLocalizationData = new PopupContentLocalizationData
            {
                Title = LocalizationManager.Instance.UITexts.Defeat,
                Content = message,
                Button1Text = LocalizationManager.Instance.UITexts.Ok
            };

            var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(popupContentLocalizationData);

            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                GameStateManager.Instance.SwitchState(GameState.GameState.View, true);
            }));

            popup.IsClosingOverlayEnabled = false;
        }

        /// <summary>
        /// Starting an attack only detaches the push handlers; the refreshers keep running and the
        /// alarm stays scheduled.
        /// </summary>
        public override void OnAttackStart()
        {
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            _pushChannel.OnAttackerStationRaidWon -= Handle;
            _pushChannel.OnAttackerRelicRaidWon -= Handle;
            _pushChannel.OnAttackerStationRaidLost -= HandleLost;
            _pushChannel.OnAttackerRelicRaidLost -= HandleLost;

            // Clears the static slot only while it still points here, so an older instance
            // unsubscribing late cannot remove a newer one's entry.
            if (_subscribed == this)
            {
                _subscribed = null;
            }
        }
    }
}
