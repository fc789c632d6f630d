/*
 * Watches the alliance push channel for the end of raids made against one of the own alliance's
 * stations or relics. The constructor takes over from any handler an earlier instance left
 * subscribed and attaches the won and lost handlers. It also schedules one alarm per defender
 * raid, at that raid's end time, to refresh the defender raid list. A win for the watched target
 * leaves the view only once a refreshed list holds no raid on it. A loss stops the refreshers at
 * once and shows a popup whose accept button returns to the View state. OnAttackStart is where the
 * handlers are detached, and the other paths call it as well.
 */
using System;
using System.Linq;
using Common;
using Common.Constants;
using Common.Localization;
using CommonData.EntityCommons;
using JetBrains.Annotations;
using LpClient.AllianceStation;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using LpClient.GameSystems;

namespace LpClient.ViewState
{
    public class ViewDefenderRaidEndingHandler : ViewRaidEndingHandlerBase
    {
        private readonly Guid _targetId;

        private readonly AlliancePushChannel _pushChannel;

        /// <summary>
        /// Shared by all instances; only the instance it points to clears it.
        /// </summary>
        private static ViewDefenderRaidEndingHandler _subscribed;

        public ViewDefenderRaidEndingHandler(
            Guid currentTargetId,
            AllianceRaidCommon[] defenderRaids,
            StationRaidRefresher raidRefresher,
            StationHealthRefresher healthRefresher) 
            : base(raidRefresher, healthRefresher)
        {
            _targetId = currentTargetId;

            _pushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId, string.Empty);

            // A newer handler replaces the one an earlier view left subscribed.
            if (_subscribed != null)
            {
                _subscribed.OnAttackStart();
            }
            _subscribed = this;

            _pushChannel.OnDefenderStationRaidWon += HandleDefenderStationRaidWon;
            _pushChannel.OnDefenderStationRaidLost += HandleDefenderStationRaidLost;
            _pushChannel.OnDefenderRelicRaidLost += HandleDefenderRelicRaidLost;
            _pushChannel.OnDefenderRelicRaidWon += HandleDefenderRelicRaidWon;

            // Each raid gets its own alarm, keyed by its target, at its start time plus the
            // configured length; an empty array schedules none.
            foreach (var defenderRaid in defenderRaids)
            {
                var endTime = defenderRaid.StartTime +
                              TimeSpan.FromSeconds(Conf.Instance.AllianceRaidConstant.RaidLengthSeconds);

                SingletonMonoBehaviourSimple<AlarmService>.Instance
                    .ScheduleAlarm(defenderRaid.TargetId, endTime, () => ClientCache.AllianceCache.OwnAllianceData
                        .GetDefenderRaids(defenderRaidsUpdate => { }));
            }
        }

        private void HandleRaidOver(Guid targetId, bool isWon, string message = "")
        {
            if (_targetId == targetId)
            {
                if (isWon)
                {
                    HandleDefenderRaidWon();
                }
                else
                {
                    HandleDefenderRaidLost(message);
                }
            }
        }

        [UsedImplicitly]
        private void HandleDefenderStationRaidWon(AllianceStationPushMessageAdapter pushmessage)
        {
            if (_targetId == pushmessage.StationId)
            {
                HandleDefenderRaidWon();
            }
        }

        [UsedImplicitly]
        private void HandleDefenderRelicRaidWon(AllianceRelicPushMessageAdapter pushmessage)
        {
            if (_targetId == pushmessage.RelicId)
            {
                HandleDefenderRaidWon();
            }
        }

        /// <summary>
        /// A won push does not end the view on its own, because the defender raid list is fetched
        /// again first. Only when that list holds no raid on this target are the handlers detached,
        /// the refreshers stopped and the View state entered, with no popup. If a raid remains, the
        /// handlers stay attached and the refreshers keep running.
        /// </summary>
        private void HandleDefenderRaidWon()
        {
            ClientCache.AllianceCache.OwnAllianceData.GetDefenderRaids(d =>
            {
                if (d.Count(s => s.TargetId == _targetId) == 0)
                {
                    OnAttackStart();
                    RaidRefresher.StopRefresh();
                    HealthRefresher.StopRefresh();
                    GameStateManager.Instance.SwitchState(GameState.GameState.View, true);
                }
            });
        }

        private void HandleDefenderRelicRaidLost(AllianceRelicPushMessageAdapter pushmessage)
        {
            if (_targetId == pushmessage.RelicId)
            {
                HandleDefenderRaidLost(pushmessage.Message);
            }
        }

        private void HandleDefenderStationRaidLost(AllianceStationPushMessageAdapter pushmessage)
        {
            if (_targetId == pushmessage.StationId)
            {
                HandleDefenderRaidLost(pushmessage.Message);
            }
        }

        /// <summary>
        /// Unlike a win, a loss ends the view without checking for other raids on the target, and
        /// the state switch waits for the popup's accept button.
        /// </summary>
        private void HandleDefenderRaidLost(string message)
        {
            OnAttackStart();
            RaidRefresher.StopRefresh();
            HealthRefresher.StopRefresh();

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

        public override void OnAttackStart()
        {
            // Besides its override use, this is called by the constructor on the previous instance
            // and by both ending paths to detach the four handlers.
            _pushChannel.OnDefenderStationRaidWon -= HandleDefenderStationRaidWon;
            _pushChannel.OnDefenderStationRaidLost -= HandleDefenderStationRaidLost;
            _pushChannel.OnDefenderRelicRaidLost -= HandleDefenderRelicRaidLost;
            _pushChannel.OnDefenderRelicRaidWon -= HandleDefenderRelicRaidWon;

            // Clears the slot only while it still points here, so a late call on a replaced
            // instance leaves the newer instance registered.
            if (_subscribed == this)
            {
                _subscribed = null;
            }
        }
    }
}
