namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values from zero, so reordering members changes stored meaning.
    /// </summary>
    public enum AttackType {
        Player,
        Bots,
        Alliance,
        Event,
        Annihilation,
        AllianceBattle,
        RegularLoot,
        NPCAttack,
        SocialAttack,
        SimpleAttack,
        ActiveRaid,
        Base,
        ResourceStationAttack,
        BaseAttack = Base,
        Ai = Bots,
        AiAttack = Bots,
        EventAttack = Event,
        AllianceAttack = Alliance,
    }
}
