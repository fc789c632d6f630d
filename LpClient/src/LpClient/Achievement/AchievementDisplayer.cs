/*
 * Panel listing every achievement as a row. The first DisplayData builds the rows and caches each
 * row view and its data by type. Later calls compare fresh data with the cache and redraw only the
 * rows that changed. Claiming goes through the controller, adds the reward to the own player's
 * gems, then refreshes.
 */
using System;
using System.Collections.Generic;
using LpClient.Combat.UI;
using CommonData.TypeEnums;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Achievement
{
    public class AchievementDisplayer : AbstractUIDisplayer
    {
        public ListEntries Collection;
        public UILabel Header;
        public Transform GooglePlayAchievement;

        private Dictionary<AchievementType, ICollectionEntry> _cachedEntries =
        new Dictionary<AchievementType, ICollectionEntry>();

        private Dictionary<AchievementType, AchievementEntryData> _cachedAchievementData =
        new Dictionary<AchievementType, AchievementEntryData>();


        private AchievementController _controller
        {
            get { return ClientCache.AchievementController; }
        }
        private void OnEnable()
        {
            this.Header.text = LocalizationManager.Instance.UITexts.AchievementHeader;
            // Without a controller the panel shows only the header.
            if (_controller != null)
            {
                DisplayData();
            }
        }

        public void DisplayData()
        {
            AchievementEntryData[] achievements = _controller.GetAchievements();

            // An empty cache marks the first build, which creates the row views.
            if (_cachedEntries.Count == 0)
            {
                Collection.DisplayCollection(achievements);

                IEnumerable<ICollectionEntry> entries = Collection.GetAllEntries();

                foreach (ICollectionEntry entry in entries)
                {
                    if (entry is AchievementEntry)
                    {
                        // Rows are keyed by achievement type, so Dictionary.Add throws if two rows
                        // share a type.
                        _cachedEntries.Add(((AchievementEntry)entry).GetData().Type, entry);
                    }
                }

                foreach (AchievementEntryData a in achievements)
                {
                    _cachedAchievementData.Add(a.Type, a);
                }
            }
            else
            {

                foreach (AchievementEntryData a in achievements)
                {
                    // The indexer requires every type to have been cached in the first build; a
                    // type appearing later would throw.
                    if (!IsSame(a, _cachedAchievementData[a.Type]))
                    {
                        _cachedEntries[a.Type].DisplayData(a);
                        _cachedAchievementData[a.Type] = a;
                    }
                }
            }

            // The platform achievement button's visibility is refreshed on every call.
            this.GooglePlayAchievement.SetState( _controller.GetPlatformAchievementShowable());
        }

        public void ClaimReward(AchievementEntryData data)
        {
            Int32 rewardAmount = _controller.ClaimReward(data.Type);

            // Gems are credited locally with the controller's returned amount, before the server
            // confirms the claim.
            ClientCache.OwnPlayer.Gems += rewardAmount;

            DisplayData();
        }

        public void DisplayPlatformAchievement()
        {
            _controller.ShowPlatformAchievementUi();
        }

        /// <summary>
        /// Field-by-field comparison. Equals on Name and Description throws if a1's text is null.
        /// </summary>
        public bool IsSame(AchievementEntryData a1, AchievementEntryData a2)
        {
            return a1.CurrentProgress == a2.CurrentProgress
            && a1.TierCompletionProgress == a2.TierCompletionProgress
            && a1.CurrentTier == a2.CurrentTier
            && a1.RewardAmount == a2.RewardAmount
            && a1.IsClaimable == a2.IsClaimable
            && a1.Description.Equals(a2.Description)
            && a1.Name.Equals(a2.Name)
            && a1.Type == a2.Type;
        }
    }
}
