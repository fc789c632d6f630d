namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values from zero, so reordering members changes stored meaning.
    /// </summary>
    public enum AttackType {
        Player,
        Bots,
        Alliance,
        Event,
        Ai,
        Annihilation,
        AllianceBattle,
        RegularLoot,
        NPCAttack,
        SocialAttack,
        SimpleAttack,
        EventAttack,
        AiAttack,
        AllianceAttack,
        ActiveRaid,
        Base,
        ResourceStationAttack,
        BaseAttack = Base,
    }
}
