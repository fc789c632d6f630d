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
        SocialAttack,
        SimpleAttack,
        // Other names of the attacks above, as their readers use them: an attack on a player's
        // station, on bots, on an alliance's station or raid.
        Base = Player,
        BaseAttack = Base,
        RegularLoot = Player,
        NPCAttack = Bots,
        AllianceBattle = Alliance,
        ActiveRaid = Alliance,
        Ai = Bots,
        AiAttack = Bots,
        EventAttack = Event,
        AllianceAttack = Alliance,
        ResourceStationAttack = Alliance,
    }
}
