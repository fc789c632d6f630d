using CommonData.TypeEnums.DailyTasks;

namespace Common.Localization
{
    /// <summary>
    /// Texts of one type of daily task.
    /// </summary>
    public class DailyTaskLocalizationData
    {
        public DailyTaskType Type { get; set; }
        public string ShortText { get; set; }
        public string LongDescription { get; set; }
    }
}
