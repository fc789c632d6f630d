/*
 * Runs the alliance station upgrade donation screen over three resource displayers. On enable it
 * copies the controller's current donation logic and fills the bars, conversion counters, header
 * and cooldown from that copy, then subscribes to controller events. Each donation, whether
 * confirmed by the player or reported externally, is sent to the controller at once but queued for
 * animation. The queue is animated one entry at a time against the copy, which is advanced only
 * when an entry's animation chain ends, so the visuals trail the controller. A full plastics bar
 * overflows into alloys and a full alloys bar into heavy metals, bumping the conversion counters,
 * and two or more pending entries switch every effect to fast speed.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Localization;
using Common.Logic;

using LpClient.Alliance;
using LpClient.ChatSystem;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;

using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped.StationUpgrade
{
    public class StationUpgradeDonationDisplayer : MonoBehaviour
    {
        public ResourceDonationDisplayer PlasticResource;
        public ResourceDonationDisplayer AlloyResource;
        public ResourceDonationDisplayer ExoResource;

        [Header("Conversion Counts")]
        public UITweener PlasticToAlloyEffect;
        public UILabel PlasticToAlloy;

        public UITweener AlloyToExoEffect;
        public UILabel AlloyToExo;

        [Header("Speed setting - small = faster")]
        public float NormalSpeedDuration;
        public float FastSpeedDuration;

        [Header("Cooldown Timer")]
        public Transform TimerContainer;
        public TimerDisplay CooldownTimer;

        [Header("Info Button")]
        public UIButton InfoButton;
        public StationUpgradeInfoDisplayer StationUpgradeInfo;

        [Header("Other")]
        public UILabel HeaderLabel;
        public UILabel DonationCooldownBubbleText;
        public UILabel PlasticToAlloyBubbleText;
        public UILabel AlloyToExoBubbleText;
        public ResourceContributionConfirmPopup ConfirmPopup;

        /// <summary>
        /// Donations waiting for their bar animation; entries are taken off one at a time by
        /// ProcessQueueDonation.
        /// </summary>
        private Queue<Donation> _pendingDonations = new Queue<Donation>();
        /// <summary>
        /// True while an animation chain is running, so newly queued donations wait instead of
        /// starting a second chain.
        /// </summary>
        private bool _isProcessingDonationQueue;
        /// <summary>
        /// Private copy of the donation logic that the animations read and advance; it is separate
        /// from _currentLogic, which always reads the controller.
        /// </summary>
        private StationContributionLogic _currentLogicQueue;

        /// <summary>
        /// Built on first access and then reused; it maps exactly the three currencies, so indexing
        /// with any other currency throws.
        /// </summary>
        private Dictionary<CurrencyType, ResourceDonationDisplayer> _resourceDonations
        {
            get
            {
                if (__resourceDonations == null)
                {
                    __resourceDonations = new Dictionary<CurrencyType, ResourceDonationDisplayer>()
                    {
                        {CurrencyType.Plastics, PlasticResource},
                        {CurrencyType.Alloys, AlloyResource},
                        {CurrencyType.HeavyMetals, ExoResource},
                    };
                }

                return __resourceDonations;
            }
        }

        private Dictionary<CurrencyType, ResourceDonationDisplayer> __resourceDonations;

        /// <summary>
        /// Read from the controller on every access, so it already includes donations that are
        /// still waiting to be animated.
        /// </summary>
        private StationContributionLogic _currentLogic { get { return DonationController.Instance.GetCurrentDonationLogic();} }

        private void Awake() {
            DonationCooldownBubbleText.text = LocalizationManager.Instance.UITexts.BubbleTexts.DonationCooldown;
            PlasticToAlloyBubbleText.text = LocalizationManager.Instance.UITexts.BubbleTexts.DonationPlasticToAlloy;
            AlloyToExoBubbleText.text = LocalizationManager.Instance.UITexts.BubbleTexts.DonationAlloyToExo;
        }

        private void OnEnable()
        {
            // Copying here lets the animations step from the state the screen opened with, while
            // the controller's logic moves ahead.
            _currentLogicQueue = _currentLogic.GetCopy();
            var ownAllianceData = ClientCache.AllianceCache.OwnAllianceData;
            var station = ownAllianceData.GetStationById(DonationController.Instance.CurrentSelected.TargetId);
            AllianceStationType type = (AllianceStationType)station.SubType;
            AllianceStationLocalizationData data = LocalizationManager.Instance.GetAllianceStationLocalizationData(type);
            AllianceStationConstant constants = Conf.Instance.GetStationConstant(type);
            // The next level decides which header is shown, e.g. level 0 gives 1 and the
            // constructing header, while level 2 gives 3 and the upgrade header naming level 3.
            var currentLevel = Math.Min(station.Level + 1, constants.MaxUpgradeLevel);
            if (currentLevel > 1) HeaderLabel.text = StringLogic.Process(
                LocalizationManager.Instance.UITexts.StationUpgradeHeader,
                new[] {"Name", data.StationName, "Level", (station.Level + 1).ToString()});
            else HeaderLabel.text = StringLogic.Process(LocalizationManager.Instance.UITexts.StationUpgradeHeaderConstructing, new[] {"Name", data.StationName});

            foreach (var pair in _resourceDonations)
            {
                // Each bar gets its current bar value, its bar maximum, the resource cost of one
                // contribution and the gem price of an instant one.
                pair.Value.Display(_currentLogicQueue.GetResourceConvertedToBarValue(pair.Key), _currentLogicQueue.GetCost(pair.Key), _currentLogicQueue.GetSingleContributionCostForType(pair.Key), _currentLogicQueue.SolveGemsForContribution(pair.Key));
            }

            PlasticToAlloy.text = _currentLogicQueue.GetConversionCount(CurrencyType.Plastics).ToString();
            AlloyToExo.text = _currentLogicQueue.GetConversionCount(CurrencyType.Alloys).ToString();

            // Restores a cooldown that is still running from earlier.
            SetCooldown(DonationController.Instance.GetCurrentCooldownTimeSeconds());

            CheckBarComplete();

            // Both handlers are removed in OnDisable, so events reach this screen only while it is
            // shown.
            DonationController.Instance.OnExternalDonation += HandleExternalDonation;
            DonationController.Instance.OnDonationCompleted += HandleDonationCompleted;
            InfoButton.SetState(station.Level >= 1);
        }

        private void OnDisable()
        {
            DonationController.Instance.OnExternalDonation -= HandleExternalDonation;
            DonationController.Instance.OnDonationCompleted -= HandleDonationCompleted;

            // Pending animations are dropped and the flag reset so the next enable starts with an
            // idle queue.
            _pendingDonations.Clear();
            _isProcessingDonationQueue = false;
        }

        public void DisplayDonate(CurrencyType type, bool instantContribute)
        {
            var cost = _currentLogicQueue.GetSingleContributionCostForType(type);
            var currentResource = ResourceLogic.GetResource(ClientCache.OwnPlayer.GetResources(), type);
            // The shortfall the player must make up, e.g. cost 500 with 320 held gives 180, while
            // 600 held gives 0.
            var compensated = Math.Max(0, cost - currentResource);
            ConfirmPopup.Display(type, compensated, instantContribute, _currentLogicQueue.SolveGemsForContribution(type));
        }

        public void ConfirmDonate(CurrencyType type, int compensated, bool instantContribute)
        {
            // Marked as the player's own donation, which matters for the cooldown in
            // QueueUpDonation.
            QueueUpDonation(new Donation(type, compensated, instantContribute, true));
        }

        public void DisplayUpgradeInfo()
        {
            // Upgrade info is only shown for a station that already has a level; this screen hides
            // while the info panel is shown.
            if (DonationController.Instance.CurrentSelected.Level >= 1)
            {
                StationUpgradeInfo.DisplayProperties(DonationController.Instance.CurrentSelected, true);
                transform.SetState(false);
                StationUpgradeInfo.SetState(true);
            }
        }

        #region Event
        private void HandleExternalDonation(CurrencyType type, string msg)
        {
            // An external donation needs no resources from this player, is not their own, and so
            // reaches the controller with its external flag set.
            QueueUpDonation(new Donation(type, 0, false, false));
            Toaster.Instance.CreateNotificationToast(msg, Color.green);
        }

        private void HandleDonationCompleted()
        {
            ChatUiController.Instance.ReUpdateAllianceChat();

            // Donating to an alliance sun clears the cached map area the player is in.
            if (DonationController.Instance.CurrentSelected.SubType == (byte)AllianceStationType.AllianceSun) 
                MapManager.Instance.CacheRepository.InvalidateAreaCache(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);

            if (GameStateManager.Instance.CurrentState() == GameState.GameState.GalaxyMap)
                MapTouchHandler.Instance.CancelSelecting();

            // A completed donation closes the screen.
            transform.SetState(false);
        }
        #endregion

        #region Contribution Fanciness
        private void QueueUpDonation(Donation donation)
        {
            var ownAllianceData = ClientCache.AllianceCache.OwnAllianceData;
            var station = ownAllianceData.GetStationById(DonationController.Instance.CurrentSelected.TargetId);

            _pendingDonations.Enqueue(donation);
            // The controller is told before any animation plays, so CheckBarComplete, which reads
            // the live logic, shows full bars immediately.
            DonationController.Instance.ConfirmDonate(donation.Type, donation.NeededResource, donation.InstantContribute, !donation.OwnDonation, station);
            CheckBarComplete();

            // Only the player's own resource donations start a cooldown; instant gem donations and
            // external ones do not.
            if (donation.OwnDonation && !donation.InstantContribute) { SetCooldown(_currentLogic.GetCoolDownTimeSeconds()); }

            // E.g. a second donation arriving while the first still animates gives a count of 2
            // and speeds everything up.
            ToggleFastSpeed(_pendingDonations.Count >= 2);
            // If a chain is already running, its completion callback will dequeue this entry
            // later.
            if (!_isProcessingDonationQueue) { ProcessQueueDonation(); }
        }

        private void ProcessQueueDonation()
        {
            _isProcessingDonationQueue = true;
            ToggleFastSpeed(_pendingDonations.Count >= 2);
            if (_pendingDonations.Count > 0)
            {
                var currentDonation = _pendingDonations.Dequeue();
                // The target is the copy's current bar value plus one contribution; all bar values
                // are captured before the copy changes, for use in overflow.
                var currentResourceInBarValue = _currentLogicQueue.GetResourceConvertedToBarValue(currentDonation.Type) + _currentLogicQueue.GetSingleContributionCostForType(currentDonation.Type);
                var currentBarValues = _currentLogicQueue.GetResourcesConvertedToBarValues();

                TryDonate(currentDonation.Type, currentResourceInBarValue, currentBarValues,() =>
                {
                    // The copy is advanced only after the whole chain for this donation has
                    // finished, and the recursion then takes the next entry or clears the flag
                    // when the queue is empty.
                    _currentLogicQueue.IncreaseContributed(currentDonation.Type, _currentLogicQueue.GetSingleContributionCostForType(currentDonation.Type));
                    ProcessQueueDonation();
                });
            }
            else { _isProcessingDonationQueue = false; }
        }

        /// <summary>
        /// Animates one donation into a bar and, when that bar reaches its cost, recurses into the
        /// next currency; callBack runs once, at the end of the last stage reached.
        /// </summary>
        private void TryDonate(CurrencyType type, int nextTotal, ResourceGroupCommon currentBarValues, Action callBack)
        {

            if (type == CurrencyType.Plastics)
            {
                _resourceDonations[type].DisplayIncrease(nextTotal, _currentLogicQueue.GetCost(type), () =>
                {
                    // Overflow happens only when plastics reach their cost and alloys still have
                    // room, e.g. cost 100 and nextTotal 130 drop the plastic bar to 30 while
                    // alloys get their captured value plus one conversion.
                    if (nextTotal >= _currentLogicQueue.GetCost(type) && !_currentLogicQueue.IsFull(CurrencyType.Alloys))
                    {
                        int compensated = nextTotal - _currentLogicQueue.GetCost(type);
                        int nextCompensation = _currentLogicQueue.GetPlasticToAlloy(1);
                        int compensatedBarValue = ResourceLogic.GetResource(currentBarValues, CurrencyType.Alloys) + nextCompensation;

                        // get the resource animation to empty
                        _resourceDonations[type].DisplayDecrease(compensated, _currentLogicQueue.GetCost(type));

                        // call the conversion to next resource type
                        TryDonate(CurrencyType.Alloys, compensatedBarValue, currentBarValues, callBack);

                        // update the conversion count and play its update
                        PlasticToAlloy.text = (_currentLogicQueue.GetConversionCount(CurrencyType.Plastics) + 1).ToString();
                        PlasticToAlloyEffect.ResetToBeginning();
                        PlasticToAlloyEffect.PlayForward();
                    }
                    else
                    {
                        // With no overflow the chain ends here.
                        callBack();
                    }
                });
            }
            else if (type == CurrencyType.Alloys)
            {
                _resourceDonations[type].DisplayIncrease(nextTotal, _currentLogicQueue.GetCost(type), () =>
                {
                    // Same overflow rule as plastics, moving from alloys into heavy metals when
                    // heavy metals still have room.
                    if (nextTotal >= _currentLogicQueue.GetCost(type) && !_currentLogicQueue.IsFull(CurrencyType.HeavyMetals))
                    {
                        int compensated = nextTotal - _currentLogicQueue.GetCost(type);
                        int nextCompensation = _currentLogicQueue.GetAlloyToExo(1);
                        int compensatedBarValue = ResourceLogic.GetResource(currentBarValues, CurrencyType.HeavyMetals) + nextCompensation;

                        // get the resource animation to empty
                        _resourceDonations[type].DisplayDecrease(compensated, _currentLogicQueue.GetCost(type));

                        // call the conversion to next resource type
                        TryDonate(CurrencyType.HeavyMetals, compensatedBarValue, currentBarValues, callBack);

                        // update the conversion count and play its update
                        AlloyToExo.text = (_currentLogicQueue.GetConversionCount(CurrencyType.Alloys) + 1).ToString();
                        AlloyToExoEffect.ResetToBeginning();
                        AlloyToExoEffect.PlayForward();
                    }
                    else
                    {
                        callBack();
                    }
                });
            }
            else if (type == CurrencyType.HeavyMetals)
            {
                // Heavy metals are the last stage, so the callback is handed straight to the bar
                // animation.
                _resourceDonations[type].DisplayIncrease(nextTotal, _currentLogicQueue.GetCost(type), callBack);
            }
        }
        #endregion

        #region Cooldown
        private void SetCooldown(float timeSeconds)
        {
            // A time of zero or less changes nothing; when a timer runs out it makes the
            // contribute buttons visible again.
            if (timeSeconds > 0)
            {
                CooldownTimer.SetTimeLeft(timeSeconds, () => SetCooldownContribute(false));
                SetCooldownContribute(true);
                TimerContainer.SetState(true);
            }
        }

        /// <summary>
        /// Applies to all three bars together.
        /// </summary>
        private void SetCooldownContribute(bool state)
        {
            foreach (var item in _resourceDonations)
            {
                item.Value.SetCoolDown(state);
            }
        }
        #endregion

        /// <summary>
        /// Uses the live logic rather than the copy, so a bar shows as completed as soon as the
        /// controller knows it is full.
        /// </summary>
        private void CheckBarComplete()
        {
            _resourceDonations[CurrencyType.HeavyMetals].SetContributionFull(_currentLogic.IsFull(CurrencyType.HeavyMetals));
            _resourceDonations[CurrencyType.Alloys].SetContributionFull(_currentLogic.IsFull(CurrencyType.Alloys));
            _resourceDonations[CurrencyType.Plastics].SetContributionFull(_currentLogic.IsFull(CurrencyType.Plastics));
        }

        /// <summary>
        /// Speeds up the three bars and both conversion counter effects together.
        /// </summary>
        private void ToggleFastSpeed(bool useFastSpeed)
        {
            PlasticResource.ToggleFastSpeed(useFastSpeed);
            AlloyResource.ToggleFastSpeed(useFastSpeed);
            ExoResource.ToggleFastSpeed(useFastSpeed);

            if (useFastSpeed)
            {
                PlasticToAlloyEffect.duration = FastSpeedDuration;
                AlloyToExoEffect.duration = FastSpeedDuration;
            }
            else
            {
                PlasticToAlloyEffect.duration = NormalSpeedDuration;
                AlloyToExoEffect.duration = NormalSpeedDuration;
            }
        }
    }
}
