namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit order is shared with the first six RewardType members.
    /// </summary>
    public enum CurrencyType
    {
        Credit,
        Plastic,
        Alloy,
        Exo,
        Gem,
        AllianceCredit,
        Scrap,
        TimerSkips,
        Golden,
        Crystal,
        Tylium,
        Deuterium,
        ry,
        Premium,
        Eden,
        Metal,
        Workers,
        Food,
        Token,
        // Ore is refined into alloy and propane into plastic: the same resource fields.
        Ore = Alloy,
        Propane = Plastic,
        Credits = Credit,
        CREDIT = Credit,
        Gems = Gem,
        // The achievements' gem rewards.
        Diamonds = Gem,
        Plastics = Plastic,
        Alloys = Alloy,
        // The donation panel's third bar: exo.
        HeavyMetals = Exo,
        // The station's fourth resource bar: exo.
        Exotic = Exo,
    }
}
