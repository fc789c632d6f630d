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
        Credits,
        TimerSkips,
        Golden,
        Gems,
        Crystal,
        Tylium,
        Deuterium,
        Exotic,
        ry,
        CREDIT,
        Plastics,
        Alloys,
        HeavyMetals,
        Premium,
        Eden,
        Metal,
        Workers,
        Food,
        Diamonds,
        Token,
        // Ore is refined into alloy and propane into plastic: the same resource fields.
        Ore = Alloy,
        Propane = Plastic,
    }
}
