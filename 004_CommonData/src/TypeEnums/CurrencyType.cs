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
        AllianceCredit
    }
}
