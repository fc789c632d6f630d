/*
 * Alliance push message kinds as integer codes, grouped in blocks: relics from 0, membership from
 * 10, stations from 20, event joining at 40 and raids from 50. The aliases at the end reuse
 * existing numbers and add none.
 */
namespace CommonData.TypeEnums.PushMessage {
    /// <summary>
    /// Numbers differ from ChatMessageType for the same news, so convert by name.
    /// </summary>
    public enum AlliancePushMessageType {
        RelicUnderAttack = 0,
        RelicActivated = 1,
        RelicDeactivated = 2,
        RelicStolen = 3,
        RelicAcquired = 4,
        RelicSold = 5,
        /// <summary>
        /// Membership codes run 10 to 15 here: GemsDonated is 14 and PlayerKicked is 15, one below
        /// ChatMessageType's 15 and 16.
        /// </summary>
        PlayerJoined = 10,
        PlayerLeft = 11,
        PlayerPromoted = 12,
        PlayerDemoted = 13,
        GemsDonated = 14,
        PlayerKicked = 15,
        StationUnderAttack = 20,
        StationActivated = 21,
        StationDeactivated = 22,
        StationBuildStarted = 23,
        StationUpgradeStarted = 24,
        StationBuildFinished = 25,
        StationUpgradeFinished = 26,
        StationContributed = 27,
        StationRepairStarted = 28,
        StationRepairContributed = 29,
        /// <summary>
        /// StationRepairFinished has no matching ChatMessageType member.
        /// </summary>
        StationRepairFinished = 30,
        EventJoined = 40,
        RaidStarted = 50,
        DefenderStationRaidWon = 51,
        DefenderStationRaidLost = 52,
        AttackerStationRaidWon = 53,
        AttackerStationRaidLost = 54,
        DefenderRelicRaidWon = 55,
        DefenderRelicRaidLost = 56,
        AttackerRelicRaidWon = 57,
        AttackerRelicRaidLost = 58,
        /// <summary>
        /// AllianceEventInvite counts on from AttackerRelicRaidLost, so it is 59.
        /// </summary>
        AllianceEventInvite,
        /// <summary>
        /// Each alias equals its target in this enum only; for example AllianceGemDonation is 14
        /// here, while ChatMessageType.AllianceGemDonation is 15.
        /// </summary>
        DeactivateRelic = RelicDeactivated,
        ActivateRelic = RelicActivated,
        DeactivateStation = StationDeactivated,
        ActivateStation = StationActivated,
        AllianceRaidStarted = RaidStarted,
        AllianceGemDonation = GemsDonated,
    }
}
