/*
 * Turns gameplay events into achievement progress. The constructor registers one handler per event
 * type on the global Events hub and one on the DailyTaskController's completion event, and the
 * finalizer removes the same set. Each handler maps its event to one or more AchievementType
 * counters and passes an increment to the shared AchievementController through UpdateProgress. No
 * handler reads or stores progress itself, so totals and tier logic stay in the controller.
 */
namespace LpClient.Achievement
{

    using GameEvents;
    using GameEvents.InheritedGameEvents.AllianceStationEvents;
    using GameEvents.InheritedGameEvents.PlayerEvents;
    using GameEvents.InheritedGameEvents.SceneEvents;
    using GameEvents.InheritedGameEvents.UnitEvents;
    using UnityEngine;
    using Utility.Generic;
    using DailyTasks;
    using CommonData.TypeEnums;
    using LpClient.Logging;
    using Common.Constants;
    using System;
    using Common.Logic;


    public class AchievementSubscriber
    {
        readonly AchievementController _achievementController;

        public AchievementSubscriber(AchievementController achievementController)
        {
            _achievementController = achievementController;
            // Handle is overloaded per event type; the generic argument decides which overload is
            // bound.
            Events.AddListener<AttackSceneEndEvent>(Handle);
            Events.AddListener<StationDonateEvent>(Handle);
            Events.AddListener<PlayerBuildingFinishedConstructionEvent>(Handle);
            Events.AddListener<UnitUpgradeFinishedEvent>(Handle);
            Events.AddListener<AchievementPointsChangedEvent>(Handle);
            Singleton<DailyTaskController>.Instance.OnDailyTaskCompleted += HandleDailyTaskCompleted;

        }
        /// <summary>
        /// Mirrors the constructor's subscriptions one for one, so a listener added there must also
        /// be removed here.
        /// </summary>
        ~AchievementSubscriber()
        {
            Events.RemoveListener<AttackSceneEndEvent>(Handle);
            Events.RemoveListener<StationDonateEvent>(Handle);
            Events.RemoveListener<PlayerBuildingFinishedConstructionEvent>(Handle);
            Events.RemoveListener<UnitUpgradeFinishedEvent>(Handle);
            Events.RemoveListener<AchievementPointsChangedEvent>(Handle);
            Singleton<DailyTaskController>.Instance.OnDailyTaskCompleted -= HandleDailyTaskCompleted;
        }

        void Handle(AttackSceneEndEvent e) {
            var logic = new PlayerLevelLogic();
            // Progress counts only when PlayerLevelLogic says this attack type and level
            // difference yield rewards and the attacker won; otherwise nothing is recorded.
            var rewardsYielded = logic.CheckIfYieldsRewards(e.AttackType, e.LevelDifference);
            if (rewardsYielded && e.DidAttackerWin) {
                // A won resource station raid adds one raid plus each reward currency amount, so a
                // reward of 50 Credit and 0 Plastic adds 50 to Credit and 0 to Plastic. Attack
                // types other than these two add nothing.
                if (e.AttackType == CommonData.TypeEnums.AttackType.ResourceStationAttack) {
                    _achievementController.UpdateProgress(AchievementType.Raids, 1);
                    _achievementController.UpdateProgress(AchievementType.Credit, e.Reward.Credit);
                    _achievementController.UpdateProgress(AchievementType.Plastic, e.Reward.Plastic);
                    _achievementController.UpdateProgress(AchievementType.Alloy, e.Reward.Alloy);
                    _achievementController.UpdateProgress(AchievementType.Exo, e.Reward.Exo);
                }
                else if (e.AttackType == CommonData.TypeEnums.AttackType.BaseAttack) {
                    // A won base attack counts either as an overseer kill or as a base defence,
                    // never both.
                    if (e.IsOverseer) {
                        _achievementController.UpdateProgress(AchievementType.OverseersKilled, 1);
                    }
                    else {
                        _achievementController.UpdateProgress(AchievementType.BaseDefence, 1);
                    }
                }
            }
        }

        private void Handle(StationDonateEvent e)
        {
            // Only Plastic, Alloy and Exo donations count, each toward its own donation counter by
            // the donated cost; any other currency type falls through unmatched.
            switch (e.Type) {
                case CurrencyType.Plastic:
                    _achievementController.UpdateProgress(AchievementType.DonatedPlastic, e.MaterialCost);
                    break;
                case CurrencyType.Alloy:
                    _achievementController.UpdateProgress(AchievementType.DonatedAlloy, e.MaterialCost);
                    break;
                case CurrencyType.Exo:
                    _achievementController.UpdateProgress(AchievementType.DonatedExo, e.MaterialCost);
                    break;
            }
        }

        private void Handle(PlayerBuildingFinishedConstructionEvent e)
        {
            // Building.Type is stored as a byte, so the enum is cast before comparing; only
            // Hydroponics buildings count.
            if (e.Building.Type == (byte)BuildingType.Hydroponics) {
                _achievementController.UpdateProgress(AchievementType.BottaniumCrops, 1);
            }
        }

        private void Handle(UnitUpgradeFinishedEvent e)
        {
            _achievementController.UpdateProgress(AchievementType.UpgradedStats,1);
        }

        private void Handle(AchievementPointsChangedEvent e)
        {
            _achievementController.UpdateProgress(AchievementType.AchievementPoints,e.ScoreIncrement);
        }

        private void HandleDailyTaskCompleted()
        {
            _achievementController.UpdateProgress(AchievementType.DailyTask, 1);
        }
    }
}
