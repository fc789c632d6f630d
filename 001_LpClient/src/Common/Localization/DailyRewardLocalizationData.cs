namespace Common.Localization
{
    /// <summary>
    /// Texts of the daily reward window.
    /// </summary>
    public class DailyRewardLocalizationData
    {
        public string BarExplanation { get; set; }
    }
}
