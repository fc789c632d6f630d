namespace CommonData.TypeEnums
{
    /// <summary>
    /// Values are explicit and may be stored as ints. Do not renumber them.
    /// </summary>
    public enum AchievementClaimStatus
    {
        NoneClaimed = 0,
        Tier1Claimed = 1,
        Tier2Claimed = 2,
        Tier3Claimed = 3,
        Unspecified,
        Unclaimed,
        Claimed,
        ClaimFailed_NotEnoughStorage,
        NEW,
        VIEWED,
        UNLOCKED,
        None = NoneClaimed,
        CLAIMED = Claimed,
    }
}
