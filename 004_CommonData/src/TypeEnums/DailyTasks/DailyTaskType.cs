namespace CommonData.TypeEnums.DailyTasks {
    /// <summary>
    /// Byte-backed with explicit values, so at most 256 task kinds; new tasks continue after 37.
    /// </summary>
    public enum DailyTaskType : byte {
        AttackUniquePlayer = 0,
        WinAttack = 1,
        WinPlayerXLevelsHigher = 2,
        WinAttackWithoutHealer = 3,
        WinAttackWithoutModifier = 4,
        UseThreeModifiers = 5,
        WinAttackWithoutInvalidWaypoints = 6,
        WinAttackWithOneSquad = 7,
        WinAttackWithAtleastXFighters = 8,
        WinAttackWithAtleastXTanks = 9,
        WinAttackWithAtleastXTeslas = 10,
        WinAttackWithAtleastXSnipers = 11,
        WinConsequtiveAttack = 12,
        WinBots = 13,
        CapturePlayer = 14,
        CollectCollector = 15,
        PostToChat = 16,
        UpvoteOnFeed = 17,
        SwitchColor = 18,
        ParticipateInEventFoundByRadar = 19,
        WinEvent = 20,
        ParticipateInEvent = 21,
        PlayXMinutes = 22,
        FinishTutorial = 23,
        UpgradePlanet = 24,
        ClaimCaptureLoot = 25,
        FinishBuildingRadar = 26,
        JoinAnAlliance = 27,
        StartRaid = 28,
        DonatePlasticToAlliance = 29,
        DonateAlloyToAlliance = 30,
        DonateExoToAlliance = 31,
        DonateChestToAlliance = 32,
        ParticipateInRaid = 33,
        CreateOrJoinAlliance = 34,
        TrackAndLocateOverseer = 35,
        /// <summary>
        /// Fixbot and AntiShield variants are numbered after the rest instead of beside the other
        /// unit-count tasks.
        /// </summary>
        WinAttackWithAtleastXFixbots = 36,
        WinAttackWithAtleastXAntiShields = 37,
    }
}
