using System;


/*
 * Used to show popup error messages on client side
 */
namespace Common.Enum
{
    /// <summary>
    /// Only some entries have explicit numbers; the rest count on implicitly from the one before.
    /// Inserting in the middle shifts every value after it, so new entries go at the end.
    /// </summary>
    public enum PopupType
    {
        Disconnected = 0,
        UnableToConnectServer = 1,
        TimeOut = 2,
        /// <summary>
        /// Implicitly 3, following TimeOut.
        /// </summary>
        RedeemGemPurchase,
        InputUserName = 4,
        /// <summary>
        /// Implicitly 5, which lines the rest up to count on from InputUserName.
        /// </summary>
        ConstructionSpeedUp,
        CompensateMissingResourceCreateBuilding,
        CompensateMissingResourceUpgradeBuilding,
        SpeedupConstrucingBuilding,
        InstantCompleteBuilding,
        NoInternet,
        AttackNoProgress,
        CompensateAttackCost,
        NoDroneLeft,
        NoLongerInAlliance,
        ConcurrentEditLayout,
        NoAllianceStationSlotLeft,
        EventEnded,
        EventWon,
        EventForAlliance,
        ScoutExpiredNoDrone,
        InitialRepair,
        SkipTutorial,
        JoinAlliance,
        SpeedupUpgrade,
        LeaveAlliance,
        GiveLeadership,
        PromoteOfficer,
        PromoteConstructor,
        DemotePlayer,
        KickPlayer,
        SellingRelic,
        InitiateStationUpgrade,
        WrongTargetInsteadOfOverseer,
        WrongTargetInsteadOfBotsLab ,
        WrongTargetInsteadOfHome ,
        HomeInsteadOfOverseer ,
        CouldNotCreatePlayer,
        CannotSellRaidedRelic,
        UnAuthorizedAction,
        NewVersionInAppStore, // Override version popup
        Maintenance, // Maintenance popup
        MaintenanceUndefinedTime, // Freeform (undefined time) version of maintenance popup
        RelicStateChanged, // Relic has changed for login and visit again
        StationStateChanged, // Station has changed for login and visit again
        RaidEnded,
        CreateAlliance,
        CompensateMissingResourceCreateAlliance,
        ContributeInstantly,
        ContributeCompensateMissingResource,
        ContributeConfirm,
        CompensateMissingResourceTrainUnit,
        SpeedupTrainUnit,
        CompensateMissingResourceUpgradeUnit,
        SpeedupUpgradingUnit,
        InstantUpgradeUnit,
        NoInternetCheckConnection,
        FullHardDisk,
        UnableToFetchProducts,
        /// <summary>Error message for when loading products has failed for some other reason.</summary>
        PurchaseFailed,
        BillingDisabled, //parental control is on
        GameCenterLoad,
		GooglePlayLoad,
		FacebookLink,
        PlayerBanned,
        SupportCannotLogIn,
        // LPACW-5695 - turns out moving costs crystals
        CompensateMovingCost,
        // LPACW-6498 - used when a player tries to start a raid on the Guest Event station
        LetsNotGoAfterThatOneYet,
        // LPACW-7069 - used when a player tries to start a story mode defense instead of return home
        LetsNotGoHomeYet,
        StationActivateConfirm,
        StationDeactivateConfirm,
        ClearUnit,
        // The selected relic or station was deactivated; accepting reloads the view.
        DeactivationPopup = RelicStateChanged,
        StationDeactivationPopup = StationStateChanged,
    }
}
