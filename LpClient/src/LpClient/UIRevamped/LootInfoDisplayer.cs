/*
 * Fills the reward panel for the currently selected galaxy object. On enable it sets localized
 * labels and the achievement-point and alliance-credit rewards. It then hides the normal, event
 * and overseer wrappers and shows at most one, chosen by target type, overseer check and alliance.
 * Victory loot is handled apart from this: Update watches ClientCache.CurrentVictoryLoot and
 * redraws LootGroupDisplayer whenever it changes.
 */
using System;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient.GameEvents;
using LpClient.GameSystems.Campaign;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using UnityEngine;


namespace LpClient.UIRevamped
{
    public class LootInfoDisplayer : MonoBehaviour
    {
        #region Inspector

        public CurrencyGroupDisplayer LootGroupDisplayer;

        public UILabel APReward;
        public UILabel AllianceCreditReward;

        [Header("labels")]
        public UILabel VictoryRewardLabel;
        public UILabel ChanceToGetLabel;
        public UILabel EventRewardLabel;
        public UILabel OverseerRewardLabel;
        public UILabel AchievementPointBubbleLabel;
        public UILabel AllianceCreditBubbleLabel;
        public UILabel EventBubbleLabel;
        public UILabel OverseerBubbleLabel;
        /// <summary>
        /// normal sector loot, common loot limit
        /// </summary>
        [Header("")]
        public Transform NormalRewardWrapper;
        public Transform ChanceGettingContainer;
        public Transform EventRewardWrapper;
        public ChestTypeIcons EventChest;
        public Transform OverseerRewardWrapper;
        public ChestTypeIcons OverseerChest;

        #endregion

        /// <summary>
        /// The victory loot last passed to LootGroupDisplayer, compared by reference in Update.
        /// </summary>
        private IResourceGroup _lastVictoryLoot;

        private void OnEnable()
        {
            VictoryRewardLabel.text = LpClient.Localization.LocalizationManager.Instance.UITexts.VictoryReward;
            ChanceToGetLabel.text = LpClient.Localization.LocalizationManager.Instance.UITexts.ChanceToGet;
            EventRewardLabel.text = LpClient.Localization.LocalizationManager.Instance.UITexts.EventReward;
            OverseerRewardLabel.text = LpClient.Localization.LocalizationManager.Instance.UITexts.OverseerReward;

            AchievementPointBubbleLabel.text = LpClient.Localization.LocalizationManager.Instance.UITexts.BubbleTexts.AchievementPoint;
            AllianceCreditBubbleLabel.text = LpClient.Localization.LocalizationManager.Instance.UITexts.BubbleTexts.AllianceCredit;
            EventBubbleLabel.text = LpClient.Localization.LocalizationManager.Instance.UITexts.BubbleTexts.EventChest;
            OverseerBubbleLabel.text = LpClient.Localization.LocalizationManager.Instance.UITexts.BubbleTexts.OverseerChest;



            NewGalaxyObjectCommon target = ClientCache.CurrentSelectedNewGalaxyObjectCommon;

            // Set even when no target is selected.
            APReward.text = Conf.Instance.PlayerConstant.AchievementPointsFromAttack.ToString("0");
            // With no selected target, the alliance credit label and the three wrappers keep their
            // previous state.
            if (target != null)
            {
                // The target's Level, cast to int, indexes AllianceCreditFromAttack directly, so
                // the array needs an entry for every level that can be selected.
                AllianceCreditReward.text = Conf.Instance.AllianceConstant.AllianceCreditFromAttack[(int)target.Level].ToString("0");
                
                // first disable all
                NormalRewardWrapper.SetState(false);
                EventRewardWrapper.SetState(false);
                OverseerRewardWrapper.SetState(false);

                if (target.Type == (int)GalaxyObjectType.Event)
                {
                    HandleEventRewards(target);
                }
                else if (CampaignCache.IsOverseer(target))
                {
                    HandleOverseerRewards();
                }
                else if (ClientCache.CurrentSelectedGalaxyObjectAllianceId != ClientCache.OwnPlayer.AllianceId || ClientCache.CurrentSelectedGalaxyObjectAllianceId == Guid.Empty)
                {
                    // Reached when the target belongs to another alliance or to none; a target of
                    // the own alliance shows no wrapper at all. A target with Guid.Empty still
                    // qualifies when the player has no alliance either.
                    HandleNormalRewards(target);
                }
            }
        }

        private void HandleEventRewards(NewGalaxyObjectCommon target)
        {
            //now enable only one ...
            EventRewardWrapper.SetState(true);

            // Chest tiers come from the event's sub type; the array needs at least one entry,
            // since index 0 is read when no threshold is met.
            var chests = Conf.Instance.GetEventSubTypeConstant((EventSubType)target.SubType).EventChests;

            var eventInfo = ClientCache.EventCache.GetEventDataCache(target.TargetId);

            //now get the partipiciants
            eventInfo.GetStatus(s =>
                                    {
                                        // This runs when GetStatus answers; until then the wrapper
                                        // is visible with its previous chest.
                                        var participants = s.Participants;

                                        var counter = 0;
                                        var finalIndex = 0;

                                        // Each threshold is an absolute participant count, as in
                                        // the event's info window. With needs of 5, 10 and 20, 16
                                        // participants pick index 1. Below the first threshold,
                                        // index 0 is still used.
                                        for (var i = 0; i < chests.Length; i++)
                                        {
                                            // Each reached threshold overwrites finalIndex, so the
                                            // last reached tier in array order is used.
                                            counter = chests[i].ParticipantCountNeeded;

                                            if (participants >= counter)
                                            {
                                                finalIndex = i;
                                            }
                                        }
                                        EventChest.SetChestType(chests[finalIndex].ChestType);
                                    }
                            );
        }

        private void HandleOverseerRewards()
        {
            //now enable only one ...
            OverseerRewardWrapper.SetState(true);

            // Always the fixed OverseerChest type, whatever the target.
            OverseerChest.SetChestType(ChestType.OverseerChest);
        }

        private void HandleNormalRewards(NewGalaxyObjectCommon target)
        {
            //now enable only one ...
            NormalRewardWrapper.SetState(true);
            // The chance-to-get section is hidden only for solar systems.
            if (target.Type == (int)GalaxyObjectType.SolarSystem)
            {
                ChanceGettingContainer.SetState(false);
            }
            else
            {
                ChanceGettingContainer.SetState(true);
            }
        }

        /// <summary>
        /// We handle end of battle loot here.
        /// </summary>
        private void Update()
        {
            // Checked every frame; any change of reference, including a change to null, is passed
            // to Display once.
            if (ClientCache.CurrentVictoryLoot != _lastVictoryLoot)
            {
                LootGroupDisplayer.Display(ClientCache.CurrentVictoryLoot);
                _lastVictoryLoot = ClientCache.CurrentVictoryLoot;
            }
        }
    }
}
