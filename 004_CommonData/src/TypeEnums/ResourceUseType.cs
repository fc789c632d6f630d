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
        NONE,
        INSTANT,
        COMPENSATE,
    }
}
