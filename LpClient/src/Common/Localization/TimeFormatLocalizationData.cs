namespace Common.Localization
{
    /// <summary>
    /// Time units and phrases used when durations are written out.
    /// </summary>
    public class TimeFormatLocalizationData
    {
        public string AMomentAgo { get; set; }
        public string Day { get; set; }
        public string Hour { get; set; }
        public string Minute { get; set; }
        public string Second { get; set; }
    }
}
