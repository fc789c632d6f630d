/*
 * Holds one achievement's state as plain values: its type, name and description, current tier,
 * progress, the progress that completes the tier, reward amount and whether it can be claimed.
 * Each value is set once by the constructor, and the private setters leave no way to change it
 * afterwards.
 */
namespace LpClient.Achievement
{

    public class AchievementEntryData
    {

        /// <summary>
        /// Arguments are stored exactly as given, with no checks.
        /// </summary>
        public AchievementEntryData(CommonData.TypeEnums.AchievementType type,
            string name,
            string description,
            int currentTier,
            int currentProgress,
            int tierCompletionProgress,
            int rewardAmount,
            bool isClaimable)
        {
            Type = type;
            Name = name;
            Description = description;
            CurrentTier = currentTier;
            CurrentProgress = currentProgress;
            TierCompletionProgress = tierCompletionProgress;
            RewardAmount = rewardAmount;
            IsClaimable = isClaimable;
        }

        public CommonData.TypeEnums.AchievementType Type { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public int CurrentTier { get; private set; }

        public int CurrentProgress { get; private set; }

        public int TierCompletionProgress { get; private set; }

        public int RewardAmount { get; private set; }

        public bool IsClaimable { get; private set; }

    }
}
