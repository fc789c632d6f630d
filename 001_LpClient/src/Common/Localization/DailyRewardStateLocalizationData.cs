namespace Common.Localization
{
    /// <summary>
    /// Texts of one state of a daily reward chest.
    /// </summary>
    public class DailyRewardStateLocalizationData
    {

    }
}
