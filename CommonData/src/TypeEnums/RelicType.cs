/*
 * Relic kinds stored in a byte: the first twelve members follow the rarity-and-kind numbering, and
 * the later members count on from the last of them.
 */
namespace CommonData.TypeEnums
{
    /// <summary>
    /// Byte-backed; the hundreds digit is the rarity and the rest the kind, for example 201 is a
    /// unique PlanetCola.
    /// </summary>
    public enum RelicType : byte
    {
        AlienRelic = 0,
        PlanetCola = 1,
        BotsSalvage = 2,
        Replicator = 3,

        RareAlienRelic = 100,
        RarePlanetCola = 101,
        RareBotsSalvage = 102,
        RareReplicator = 103,

        UniqueAlienRelic = 200,
        UniquePlanetCola = 201,
        UniqueBotsSalvage = 202,
        UniqueReplicator = 203,
        /// <summary>
        /// Order_HpShield counts on from UniqueReplicator at 204, and the list runs to CombatIII at
        /// 227, still inside a byte. These values also have a hundreds digit of 2, so reading that
        /// digit as the rarity gives the unique tier for them too.
        /// </summary>
        Order_HpShield,
        ChaosHp_Shield,
        AlienHp_Shield,
        Order_Repair,
        Chaos_Repair,
        Alien_Repair,
        Order_LootbootShield,
        ChaosLootboot_Shield,
        AlienLootbootShield,
        Order_ResourceShield,
        Chaos_ResourceShield,
        Alien_ResourceShield,
        IntelligenceI,
        IntelligenceII,
        IntelligenceIII,
        BuildingI,
        BuildingII,
        BuildingIII,
        RewardI,
        RewardII,
        RewardIII,
        CombatI,
        CombatII,
        CombatIII,
    }
}
