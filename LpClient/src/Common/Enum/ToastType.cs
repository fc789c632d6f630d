/*
 * Gives each toast message a fixed number; the values run from 0 to 43 with no gaps or repeats, so
 * each number maps back to exactly one name.
 */
namespace Common.Enum
{
    /// <summary>
    /// Values are explicit and grouped by release, so they stay stable; add new ones after the
    /// highest.
    /// </summary>
    public enum ToastType
    {
        // 1.3.2
        StationMoveNeedDeactivate = 0,
        /// <summary>
        /// Each value is written out rather than implied, so reordering or removing an entry here
        /// leaves every other number unchanged.
        /// </summary>
        NoUnitToAttack = 1,
        PlayerJoinAttack = 2,

        // 1.3.30
        PlayerJoinEvent = 3,
        BuildingDestroyed = 4,
        EventCompletionProgress = 5,

        // 1.3.6
        CannotStartRaidNoWarpGate = 6,
        CannotStartRaidAnotherRaidOnGoing = 7,
        CannotStartRaidBankInactive = 8,
        CannotStartRaidBankBroken = 9,
        CannotStartRaidWarpGateInactive = 10,
        CannotStartRaidWarpGateBroken = 11,
        CannotStartRaidWarpGateNotCharged = 12,
        CannotStartRaidNotEnoughAllianceCredit = 13,
        /// <summary>
        /// Entries 14 to 20 repeat several reasons from 6 to 13 under a second prefix; they are
        /// separate values, so a check for one does not match the other.
        /// </summary>
        CannotRaidAttackWarpGateOnCooldown = 14,
        CannotRaidAttackAllianceBankDeactivated = 15,
        CannotRaidAttackAllianceBankBroken = 16,
        CannotRaidAttackWarpGateDeactivated = 17,
        CannotRaidAttackWarpGateBroken = 18,
        CannotRaidAttackDidnotParticipate = 19,
        CannotRaidAttackInsufficientAllianceCredit = 20,
        CannotStartHealOneDroneOnly = 21,
        CannotStartHealNotEnoughDrone = 22,
        CannotStartHealAllianceBankDeactivated = 23,
        CannotStartHealAllianceBankBroken = 24,
        CannotStartHealInsufficientAllianceCredit = 25,

        // 1.4.0
        CannotUpgradeStationWrongState = 26,
        CannotUpgradeStationSingleLimit = 27,
        CannotConstructStationSingleLimit = 28,
        CannotDeactivateMultipleStations = 29,
        NeedBuildRadar = 30,
        CannotUpgradeStationUnsuitableState = 31,
        CannotUpgradeStationSingleOnly = 32,
        // 1.4.1
        CannotCreateNewAllianceLeaveFirst = 33,
        CannotJoinAllianceFull = 34,
        CannotJoinInsufficientLevel = 35,
        CannotTrainUnitPortalUnderConstruction = 36,
        YouAreNotInAlliance = 37,
        PlayerAlreadyInAlliance = 38,
        YouAreAlreadyInAlliance = 39,
        AllianceInviteSent = 40,
        // 1.4.2
        CannotJoinEventOver = 41,
        // 1.4.3
        AlreadyClaimedDonationReward = 42,
        /// <summary>
        /// The highest value is 43 and has no trailing comma, so a new entry needs a comma added
        /// here and takes 44.
        /// </summary>
        PlayerNeedFriendToCreateAlliance = 43
    }
}
