namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values from zero; append only.
    /// </summary>
    public enum ResourceUseType
    {
        BuyWithResources,
        BuyWithGems,
        BuyMissingResourcesWithGems,
        Reset,
        Working,
        Building,
        // The donation panel's plain contribution, its instant gem contribution and its gem
        // top-up of a missing resource.
        NONE = BuyWithResources,
        INSTANT = BuyWithGems,
        COMPENSATE = BuyMissingResourcesWithGems,
    }
}
