namespace Common.Localization
{
    /// <summary>
    /// Texts of the gem spending popups.
    /// </summary>
    public class GemSystemLocalizationData
    {
        public string CompensateMissingResourcesPopUp { get; set; }
    }
}
