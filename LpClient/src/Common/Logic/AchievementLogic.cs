/*
 * Works out an achievement's claim state and display values from two inputs: the number of tiers
 * already claimed and the raw progress. Both are checked against the TierMarks and TierRewards
 * tables for the achievement type. Progress alone decides the tier reached, and the claimed count
 * decides the next reward and the progress target.
 */
using System;
using Common.Constants;
using CommonData.TypeEnums;

namespace Common.Logic {
    public class AchievementLogic {
        private readonly int _claimedTiers;
        private readonly int _progress;
        private readonly AchievementType _achievementType;

        public AchievementLogic(int claimedTiers, int progress, AchievementType achievementType) {
            _claimedTiers = claimedTiers;
            _progress = progress;
            _achievementType = achievementType;
        }

        /// <summary>
        /// Claimable only while the tier reached by progress is above the claimed count, so
        /// reaching tier 2 with 1 claimed gives true.
        /// </summary>
        public bool CanClaim() {
            int currentTierBasedOnProgress = GetCurrentTierBasedOnProgress();
            return currentTierBasedOnProgress > _claimedTiers;
        }

        public int GetNextReward() {
            // With three TierRewards and 1 claimed, index 2 is read; with 2 claimed, index 3 is
            // out of range, so index 2 is read again.
            int indexOfNextReward = 1 + GetCurrentTierBasedOnClaimed();

            // if not found return the last reward
            if (AchievementConstant.TierRewards.Length > indexOfNextReward) {
                return AchievementConstant.TierRewards[indexOfNextReward];
            } else {
                return AchievementConstant.TierRewards[indexOfNextReward - 1];
            }
        }

        /// <summary>
        /// Progress is capped at the mark for the next tier, so progress 70 against a mark of 50
        /// gives 50.
        /// </summary>
        public int GetCurrentProress() {
            // at max progress it should be the same number of tier Progress
            return Math.Min(GetTierCompletionProgress(), _progress);
        }

        /// <summary>
        /// Indexes TierMarks at claimedTiers + 1, capped at the last index of TierMarks.
        /// </summary>
        public int GetTierCompletionProgress() {
            int currentCompletedTier = Math.Min(GetNextTier(), AchievementConstant.TierMarks.Length - 1);
            
            return AchievementConstant.TierMarks[currentCompletedTier];
        }

        private int GetNextTier() {
            return _claimedTiers + 1;
        }

        public int GetCurrentTierBasedOnClaimed() {
            return _claimedTiers;
        }

        /// <summary>
        /// Returns the last index whose mark is at most progress, or 0 if none is; marks 0, 10, 50
        /// with progress 30 give 1.
        /// </summary>
        public int GetCurrentTierBasedOnProgress() {
            int current = 0;

            for (int i = 0; i < AchievementConstant.TierMarks.Length; i++) {
                // go up to the next tier if we meet the progress
                int tierMark = AchievementConstant.TierMarks[i];
                if (_progress >= tierMark) {
                    current = i;
                }
            }

            return current;
        }

        private AchievementConstant AchievementConstant {
            get {
                // The configuration is looked up on every read, so the loop over TierMarks queries
                // it again on each pass.
                var achievementConstant = Conf.Instance.GetAchievementConstant(_achievementType);

                return achievementConstant;
            }
        }

    }
}
