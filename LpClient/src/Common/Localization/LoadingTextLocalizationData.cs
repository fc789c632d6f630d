namespace Common.Localization
{
    /// <summary>
    /// Lines cycled through while a loading screen is shown.
    /// </summary>
    public class LoadingTextLocalizationData
    {
        public string[] LoadingTexts { get; set; }
    }
}
