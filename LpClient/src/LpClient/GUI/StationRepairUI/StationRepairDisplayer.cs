/*
 * Drives the station repair panel. Display resets state and starts a coroutine that loads the
 * selected station and the player's participated repairs, then fills texts and shows contribution
 * controls only if the player has not joined this repair. After loading, each frame recomputes the
 * countdown, progress bars and AmountBox cap from the repair start time. Contribute pays in
 * credit, or through a gem compensation popup when credit is short. Reported contributions move
 * the start time earlier. Once repaired time reaches the total, the panel marks the station ready
 * and closes.
 */
using Assets.UnityPackages.Common.Logic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using SubServerCommon.Data.ProcessData;
using Common.Localization;
using Common.Logic;
using LpClient.Alliance;
using LpClient.ChatSystem;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Network;
using LpClient.UIRevamped;
using LpClient.Utility;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace LpClient.GUI.StationRepairUI
{
    public class StationRepairDisplayer : DisplayerCallee
    {
        public StationRepairController StationRepairController;
        public UILabel PanelHeader;
        public UILabel RepairLevelText;
        public UILabel Timeleft;
        public UILabel RepairAmount;
        public UILabel ExplanationText;
        public AmountBox AmountBox;
        public GameObject ContributionUi;
        public DoubleBarPanelClip Bar;
        private AllianceStationCommon _allianceStation;
        private Guid[] _participatedRepairs;
        /// <summary>
        /// Null while unknown, then true once the player has contributed to the current repair.
        /// </summary>
        private bool? _alreadyParticipated;
        /// <summary>
        /// Runs right after a contribution is sent, without waiting for the server reply.
        /// </summary>
        private Action _callBack = () => { };
        private NewGalaxyObjectCommon _selectedObject;

        void OnEnable()
        {
            StationRepairController.OnExternalRepairContribution += HandleExternalRepairContribution;
        }

        void OnDisable()
        {
            StationRepairController.OnExternalRepairContribution -= HandleExternalRepairContribution;
        }

        void Update()
        {
            DisplayTimeLeft();
        }

        void HandleExternalRepairContribution(Guid stationId, int timeSeconds, string msg)
        {
            // Moving the start time earlier counts as repair progress, so the countdown and bar
            // jump forward without a reload; contributions to other stations leave it.
            if (_allianceStation != null && _allianceStation.Id == stationId)
            {
                _allianceStation.RepairStartedTime -= TimeSpan.FromSeconds(timeSeconds);
            }
        }

        public void Display(NewGalaxyObjectCommon selectedObject, Action callBack)
        {
            _selectedObject = NewGalaxyObjectCommonExtension.MakeDeepCopy(selectedObject);
            _callBack = callBack;
            // Clearing the loaded data stops DisplayTimeLeft until the new station has loaded, and
            // the contribution controls stay hidden until participation is known.
            _allianceStation = null;
            _participatedRepairs = null;
            _alreadyParticipated = null;
            ContributionUi.SetActive(false);

            StartCoroutine(Run());
        }

        IEnumerator Run()
        {
            // The station is loaded first, then the participation list. The loop below waits in
            // case a callback left either one null.
            yield return StartCoroutine(StationRepairController.GetAllianceStation(_selectedObject, a => { _allianceStation = a; }));
            yield return StartCoroutine(StationRepairController.GetRepairs(_selectedObject, g => { _participatedRepairs = g; }));
            while (_allianceStation == null || _participatedRepairs == null)
            {
                yield return null;
            }

            // The player has participated when the station's current RepairId is among the
            // returned repair ids.
            _alreadyParticipated = _participatedRepairs.Contains(_allianceStation.RepairId);
            FillTexts(_alreadyParticipated.Value);
            ContributionUi.SetActive(_alreadyParticipated != null && !_alreadyParticipated.Value);
        }

        void FillTexts(bool alreadyParticipated)
        {
            var data = LocalizationManager.Instance.GetAllianceStationLocalizationData((AllianceStationType)(byte)_allianceStation.SubType);

            // The "Name" placeholder in each template is replaced with the localized station name.
            PanelHeader.text = StringLogic.Process(LocalizationManager.Instance.UITexts.StationRepairHeader, "Name", data.StationName);
            ExplanationText.text = alreadyParticipated
                ? LocalizationManager.Instance.UITexts.StationRepairAlreadyContributed
                : StringLogic.Process(LocalizationManager.Instance.UITexts.StationRepairExplanation, "Name", data.StationName);
        }

        public void Contribute()
        {
            // With too little credit, the shortfall (requested minus held resources) is shown in a
            // compensation popup with its gem price; for example, 500 requested with 300 held
            // shows 200 credit missing. The contribution is sent only when the popup's action
            // runs, using the resources and gems from SolveExpendables.
            if (ClientCache.OwnPlayer.Credit < AmountBox.Amount)
            {
                var gemSystemTexts = LocalizationManager.Instance.GemSystem;
                var currentResourceCommon = new ResourceGroupCommon
                {
                    Credit = AmountBox.Amount
                };
                var expendables = ExpendablesLogic.SolveExpendables(currentResourceCommon, ClientCache.OwnPlayer);
                var missingResources = currentResourceCommon - (IResourceGroup)ClientCache.OwnPlayer.GetResources();
                var compensateMissingResourcesPopupEvent = new GameEvents.InheritedGameEvents.ShowCompensatePopupEvent(
                    missingResources,
                    gemSystemTexts.CompensateMissingResourcesPopUp,
                    expendables.Gems,
                    () =>
                    {
                        SendContribution(expendables.ResourceGroupCommon, expendables.Gems);
                        _callBack();
                    }
                );
                GameEvents.Events.Fire(compensateMissingResourcesPopupEvent);
            }
            else
            {
                // With enough credit, the chosen amount is paid entirely in credit with no gems.
                var resourceGroupCommon = new ResourceGroupCommon {Credit = AmountBox.Amount};
                SendContribution(resourceGroupCommon, 0);
                _callBack();
            }
        }

        void SendContribution(IResourceGroup amountSpent, int gemAmount)
        {
            // Panel state and the player's cached resources are updated before the request is
            // sent, so the panel shows the contribution at once.
            _alreadyParticipated = true;
            FillTexts(true);
            ContributionUi.SetActive(false);
            ClientCache.OwnPlayer.LoseResource(amountSpent);
            // AmountBox.Amount is the repair contribution and amountSpent.Credit is what the
            // player pays in credit. Once the server confirms, the station is refetched
            // synchronously and updated on the map.
            StationRepairController.Send(_allianceStation, AmountBox.Amount, amountSpent.Credit, gemAmount, () =>
            {
                GameEvents.Events.Fire(new LpClient.GalaxyMap.GameEvent.GetAllianceStationEvent
                {
                    IsSynchronous = true,
                    AllianceId = ClientCache.OwnPlayer.AllianceId,
                    TargetId = _allianceStation.Id,
                    CallBack = (success, stationCommon) =>
                    {
                        MapManager.Instance.ObjectRepositoryExtensionOwn.UpdateOwnStation(stationCommon);
                    }
                });
            });
        }

        /// <summary>
        /// Runs every frame once both loads are in. Example: for a 10-hour repair with 4 hours
        /// done, the bar fills to 0.4. If the chosen amount converts to 3600 seconds, the second
        /// bar shows 0.5 for a player who can still contribute.
        /// </summary>
        void DisplayTimeLeft()
        {
            if (_allianceStation != null && _participatedRepairs != null)
            {
                var totalRepairHours = StationRepairLogic.GetRepairTimeHour((AllianceStationType)_allianceStation.SubType, _allianceStation.Level);
                var repairedTimeSpan = StationRepairLogic.GetTimeRepaired(_allianceStation.RepairStartedTime, ServerTime.UtcNow);
                var timeLeft = StationRepairLogic.GetTimeLeft(repairedTimeSpan, TimeSpan.FromHours(totalRepairHours));
                var maxContributionAmount = StationRepairLogic.MaxAmount(_allianceStation, ServerTime.UtcNow);

                // The cap is recomputed from the station and the current server time each frame,
                // and the amount is revalidated against it.
                AmountBox.SetMaxAmount(maxContributionAmount);

                var potentialContribution = StationRepairLogic.ConvertToSeconds(
                (AllianceStationType)_allianceStation.SubType,
                    _allianceStation.Level,
                    AmountBox.Amount);

                var potentialContributionTimeSpan = TimeSpan.FromSeconds(potentialContribution);

                RepairAmount.text = StringLogic.Process(LocalizationManager.Instance.UITexts.StationRepairRepairAmount,
                    "Time", TimeFormatter.ConvertTimeSpan(potentialContributionTimeSpan));

                Timeleft.text = StringLogic.Process(LocalizationManager.Instance.UITexts.StationRepairRepairTimeLeft, "Time",
                    TimeFormatter.ConvertTimeSpan(timeLeft));

                Bar.FillRate = (float)(repairedTimeSpan.TotalHours / totalRepairHours);

                // No preview bar is shown while participation is unknown or already given.
                if (_alreadyParticipated == null || _alreadyParticipated.Value)
                {
                    Bar.SecondBarFillRate = 0;
                }
                else
                {
                    Bar.SecondBarFillRate = (float)((repairedTimeSpan.TotalHours + potentialContributionTimeSpan.TotalHours) / totalRepairHours);
                }

                // Reaching the full repair time, whether by the clock or by contributions shifting
                // the start time, ends the repair locally.
                if (repairedTimeSpan.TotalHours >= totalRepairHours)
                {
                    HandleRepairCompleted();
                }
            }
        }

        /// <summary>
        /// Refreshes alliance chat, sets the cached station state to Ready, invalidates the map
        /// cache for the player's cluster and area, then calls SetState(false) on this panel's
        /// transform.
        /// </summary>
        void HandleRepairCompleted()
        {
            ChatUiController.Instance.ReUpdateAllianceChat();
            var station = ClientCache.AllianceCache.OwnAllianceData.GetStationById(_allianceStation.Id);
            station.State = (int)AllianceStationState.Ready;
            MapManager.Instance.CacheRepository.InvalidateAreaCache(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
            transform.SetState(false);
        }
    }
}
