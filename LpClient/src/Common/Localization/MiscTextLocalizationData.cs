namespace Common.Localization
{
    /// <summary>
    /// Texts that belong to no window of their own.
    /// </summary>
    public class MiscTextLocalizationData
    {

    }
}
