namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values from zero; add new modifiers only at the end.
    /// </summary>
    public enum CombatModifierType
    {
        EMP,
        ExplosiveRounds,
        RepairBlast,
        OverCharge,
        BattleRadar,
        Emp,
        Overcharge,
        BATTLE_RADAR,
        EXPLOSIVE_ROUNDS,
        OVERCHARGE_BLAST,
        REPAIR_BLAST,
    }
}
