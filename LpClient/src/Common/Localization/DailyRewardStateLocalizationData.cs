using Common.Enum;

namespace Common.Localization
{
    /// <summary>
    /// Texts of one state of a daily reward chest.
    /// </summary>
    public class DailyRewardStateLocalizationData
    {
        public DailyRewardStatus Type { get; set; }
        public string Message { get; set; }
    }
}
