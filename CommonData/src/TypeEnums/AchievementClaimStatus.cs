/*
 * Claim states 0 to 3, plus alias names that each take the number of the member they name.
 */
namespace CommonData.TypeEnums
{
    public enum AchievementClaimStatus
    {
        NoneClaimed = 0,
        Tier1Claimed = 1,
        Tier2Claimed = 2,
        Tier3Claimed = 3,
        None = NoneClaimed,
        /// <summary>
        /// CLAIMED names Claimed, which equals Tier2Claimed, so CLAIMED is 2.
        /// </summary>
        CLAIMED = Claimed,
        Unspecified = NoneClaimed,
        Unclaimed = Tier1Claimed,
        Claimed = Tier2Claimed,
        ClaimFailed_NotEnoughStorage = Tier3Claimed,
        NEW = NoneClaimed,
        VIEWED = Tier1Claimed,
        UNLOCKED = Tier3Claimed,
    }
}
