/*
 * Reward kinds numbered 0 to 22 by position. The last five names alias Credit, Gem,
 * AchievementPoint, AllianceCredit and AlliancePoint.
 */
namespace CommonData.TypeEnums {
    public enum RewardType
    {
        Credit,
        Plastic,
        Alloy,
        Exo,
        Gem,
        AllianceCredit,
        AchievementPoint,
        AlliancePoint,
        Experience,
        Chest,
        Relic,
        Score,
        /// <summary>
        /// Diamond is its own value, 12, not an alias of Gem.
        /// </summary>
        Diamond,
        AllianceDonationPoints,
        Ether,
        Gas,
        Metal,
        Crystal,
        Energy,
        Dkg,
        Exotics,
        Golden,
        TimerSkip,
        Credits = Credit,
        Gems = Gem,
        AchievementPoints = AchievementPoint,
        AllianceCredits = AllianceCredit,
        AlliancePoints = AlliancePoint,
    }
}
