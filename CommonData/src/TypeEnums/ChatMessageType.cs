/*
 * Chat message kinds as integer codes: the first block of members fixes every number, and the long
 * tail of other names reuses those numbers without adding any. An alias is the same value as its
 * target, so it compares, stores and converts exactly like it. Two case labels in one switch that
 * name an alias and its target are duplicates and will not compile. A stored number read back as a
 * name may come out as either spelling.
 */
namespace CommonData.TypeEnums {
    /// <summary>
    /// Values are grouped in decades: alliance membership in the 10s, raids in the 20s, stations in
    /// the 30s, relics in the 50s.
    /// </summary>
    public enum ChatMessageType {
        Normal = 0,
        EventInvite = 1,
        PlayerJoinedAlliance = 10,
        PlayerLeftAlliance = 11,
        PlayerPromoted = 12,
        PlayerDemoted = 13,
        AllianceJoinedEvent = 14,
        AllianceGemDonation = 15,
        PlayerKicked = 16,
        /// <summary>
        /// Raid outcomes pair defender or attacker, station or relic, and won or lost, from 21 to
        /// 28.
        /// </summary>
        RaidStarted = 20,
        DefenderStationRaidWon = 21,
        DefenderStationRaidLost = 22,
        AttackerStationRaidWon = 23,
        AttackerStationRaidLost = 24,
        DefenderRelicRaidWon = 25,
        DefenderRelicRaidLost = 26,
        AttackerRelicRaidWon = 27,
        AttackerRelicRaidLost = 28,
        /// <summary>
        /// Station numbering is not in lifecycle order; UpgradeStarted was given 39 after the
        /// others.
        /// </summary>
        StationBuildStarted = 30,
        StationActivated = 31,
        StationDeactivated = 32,
        StationUnderAttack = 33,
        StationRepairStarted = 34,
        StationBuildFinished = 35,
        StationUpgradeFinished = 36,
        StationContributed = 37,
        StationRepairContributed = 38,
        StationUpgradeStarted = 39,
        RelicActivated = 50,
        RelicDeactivated = 51,
        RelicUnderAttack = 52,
        RelicAcquired = 53,
        RelicStolen = 54,
        RelicSold = 55,
        /// <summary>
        /// These two have no initializer, so they count on from RelicSold: InviteToEventInstance is
        /// 56 and AllianceEventInvite is 57. A member inserted before them would shift both.
        /// </summary>
        InviteToEventInstance,
        AllianceEventInvite,
        /// <summary>
        /// From here on every member is another name for a value above; for example
        /// AllianceBaseUnderAttack is 33, the same code as StationUnderAttack, and
        /// AllianceBaseUpgrading is 39.
        /// </summary>
        Chat = Normal,
        ActivateStation = StationActivated,
        DeactivateStation = StationDeactivated,
        ActivateRelic = RelicActivated,
        DeactivateRelic = RelicDeactivated,
        AllianceRelicSold = RelicSold,
        AllianceStationRepairContributed = StationRepairContributed,
        AllianceStationContributed = StationContributed,
        AllianceRelicStolen = RelicStolen,
        AlliancePlayerPromotedMessage = PlayerPromoted,
        AlliancePlayerKicked = PlayerKicked,
        AllianceBaseUnderAttack = StationUnderAttack,
        AlliancePlayerLeftMessage = PlayerLeftAlliance,
        AllianceBaseUpgrading = StationUpgradeStarted,
        AllianceRelicUnderAttack = RelicUnderAttack,
        AllianceStationBuildStarted = StationBuildStarted,
        AllianceBaseUpgraded = StationUpgradeFinished,
        AllianceRaidStarted = RaidStarted,
        AlliancePlayerDemotedMessage = PlayerDemoted,
        AllianceStationBuildFinished = StationBuildFinished,
        AllianceRelicAcquired = RelicAcquired,
        AllianceBaseRepair = StationRepairStarted,
        AlliancePlayerJoinedMessage = PlayerJoinedAlliance,
        /// <summary>
        /// These four only reorder the words of the raid outcome names: AttackerRaidStationWon is
        /// 23, the same as AttackerStationRaidWon.
        /// </summary>
        AttackerRaidStationWon = AttackerStationRaidWon,
        DefenderRaidStationLost = DefenderStationRaidLost,
        AttackerRaidStationLost = AttackerStationRaidLost,
        DefenderRaidStationWon = DefenderStationRaidWon,
    }
}
