/*
 * Message keys for two speakers: SiniHelp for help and tutorial messages and OverseerMessage for
 * Overseer lines. Both are passed to ILocalizationPackage getters to find their localized text.
 */
using System;

namespace Common.Enum
{
    /// <summary>
    /// Info messages use 0 to 20 and tutorial messages start at 500, so the two groups can be told
    /// apart by range. A new member needs an unused value inside its group's range.
    /// </summary>
    public enum SiniHelp
    {
        //Info Messages
        BattleRadar = 0,
        Emp = 1,
        ExplosiveRounds = 2,
        OverCharge = 3,
        RepairBlast = 4,
        ExplainDailyTask = 5,
        EncourageJoinAlliance = 6,
        EncourageUpgradePlanet = 7,
        EncourageBuildRadar = 8,
        ShieldBuilt = 9,
        RadarBuilt = 10,
        GetCaptureDelivery = 11,
        ResearchLabBuilt = 12,
        FoundEvent = 13,
        TapAllianceSeed = 14,
        CreatedOwnAlliance = 15,
        WarpGateBuilt = 16,
        ScoutOwnStation = 17,
        FoundAlliance = 18,
        StationUpgrade = 19,
        ExplainOverseerBeacon = 20,

        // Tutorial Messages
        TutorialWelcome = 500,
        TutorialNeedUnit = 502,
        TutorialOpenUnitTrainingMenu = 503,
        TutorialTrainFighter = 504,
        TutorialGoToMap = 505,
        TutorialIntroduceMap = 506,
        TutorialIntroduceBotsPlanet = 507,
        TutorialDeployTroop = 508,
        TutorialPlaceWaypoint = 509,
        TutorialTapCollector = 510,
        TutorialTapTurret = 511,
        TutorialTapEmp = 512,
        TutorialPlaceEmp = 513,
        TutorialPowerSystem = 514,
        TutorialTapPlanet = 515,
        TutorialWellDone = 516,
        TutorialWaitForHome = 517,
        TutorialNeedDrone = 518,
        TutorialUpgradePlanet = 519,
        TutorialBuildTurret = 520,
        TutorialAttackEnd = 521,
        TutorialFollowOverseerArrow = 522,
        TutorialFoundOverseer = 523,
        TutorialSecondCampaignMissionDeploy = 524,

        /// <summary>
        /// Placed at 999, outside both ranges, so it cannot collide with a message added later to
        /// either group.
        /// </summary>
        None = 999
    }

    /// <summary>
    /// Numbered from 0, with the same None value of 999 that SiniHelp uses.
    /// </summary>
    public enum OverseerMessage
    {
        TutorialOverseerAppears = 0,
        TutorialAttackEnd = 1,
        SecondCampaignMissionChallenge = 2,
        None = 999
    }
}
