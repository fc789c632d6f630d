/*
 * Tutorial progress checkpoints stored as a byte, so every value must fit from 0 to 255. The
 * original tutorial uses 1 to 14 and the prologue starts at 200, leaving 15 to 199 unused, so
 * either sequence can grow without renumbering the other.
 */
namespace Common.Tutorial
{
    public enum TutorialCheckpoint : byte
    {
        /// <summary>
        /// Zero means no checkpoint; Invalid aliases it, so the two cannot be told apart at
        /// runtime.
        /// </summary>
        None = 0,

        // Original tutorial
        BackFromTutorialAttackAndSeenLootship = 1,
        FinishedSecondOverseerAttackDeprecated = 2,
        IntroducedToDailyTaskAndStartedBuildingRadar = 3,
        RadarIsBuilt = 4,
        CompletedEventTutorial = 5,
        AdvisedToUpgradePlanet = 6,
        IntroducedToAllianceJoining = 7,
        AdvisedToBuildLab = 8,
        LabIsBuilt = 9,
        AdvisedToUpgradeUnit = 10,
        AllianceTeaseDeprecated = 11,
        ScoutedBotsPlanet = 12,
        WinAttackingBotsPlanet = 13,
        ClaimedCaptureLoot = 14,

        // Prologue
        StartedFromPrologue = 200,

        ShowedOriginalPlanet = 201,
        IntroducedBotsAlliance = 202,
        AttackedBotsLab = 203,
        ExplodedBotsLab = 204,
        BotsTookOver = 205,
        ShowedGalaxy = 206,
        SettledOnNewPlanet = 207,
        TaughtBaseBuilding = 208,
        BrowsedMapForSecondOverseer = 209,
        FinishedSecondOverseerAttack = 210,

        // A step that records no checkpoint.
        Invalid = None
    }
}
