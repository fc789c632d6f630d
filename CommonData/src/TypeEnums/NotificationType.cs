/*
 * Notification kinds numbered implicitly from 0 by position, so inserting a member anywhere but
 * the end shifts every later value. Only the last three names are aliases.
 */
namespace CommonData.TypeEnums {
    public enum NotificationType {
        BuildingCreated,
        BuildingUpgraded,
        CollectorFull,
        UnitCreated,
        PlanetUnderAttackWin,
        PlanetUnderAttackLose,
        RaidStarted,
        StationOrRelicUnderAttack,
        BigEventStarted,
        PlayerNotPlayedForThreeDays,
        PlayerNotPlayedForForteenDays,
        DailyRewardNotClaimed,
        /// <summary>
        /// Six chest reminders, 12 to 17, one per daily chest.
        /// </summary>
        DailyRewardChestOneNotClaimed,
        DailyRewardChestTwoNotClaimed,
        DailyRewardChestThreeNotClaimed,
        DailyRewardChestFourNotClaimed,
        DailyRewardChestFiveNotClaimed,
        DailyRewardChestSixNotClaimed,
        EventWon,
        GemGift,
        FriendRequestReceived,
        FriendRequestAccepted,
        EventInvite,
        EventFoundByRadar,
        PrivateChatMessage,
        Custom,
        InviteToAlliance,
        /// <summary>
        /// BuildComplete (27) and UpgradeComplete (28) are separate values from BuildingCreated (0)
        /// and BuildingUpgraded (1).
        /// </summary>
        BuildComplete,
        UpgradeComplete,
        ResourcesCollected,
        DailyRewardResource,
        /// <summary>
        /// A second run of six chest kinds, 31 to 36, distinct from the reminders at 12 to 17.
        /// </summary>
        DailyChestFirst,
        DailyChestSecond,
        DailyChestThird,
        DailyChestFourth,
        DailyChestFifth,
        DailyChestSixth,
        ReminderLogout3Days = PlayerNotPlayedForThreeDays,
        ReminderLogout14Days = PlayerNotPlayedForForteenDays,
        UnitTrainingComplete = UnitCreated,
    }
}
