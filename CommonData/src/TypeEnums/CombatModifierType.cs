/*
 * Combat modifiers numbered 0 to 5. The later spellings alias the first five, while
 * OVERCHARGE_BLAST is its own value, 5.
 */
namespace CommonData.TypeEnums {
    public enum CombatModifierType
    {
        EMP,
        ExplosiveRounds,
        RepairBlast,
        OverCharge,
        BattleRadar,
        OVERCHARGE_BLAST,
        Emp = EMP,
        Overcharge = OverCharge,
        BATTLE_RADAR = BattleRadar,
        EXPLOSIVE_ROUNDS = ExplosiveRounds,
        REPAIR_BLAST = RepairBlast,
    }
}
