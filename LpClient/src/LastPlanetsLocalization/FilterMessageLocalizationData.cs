using Common.TextFilters;

namespace LastPlanetsLocalization
{
    /// <summary>
    /// Message shown when a name or text fails one filter check.
    /// </summary>
    public class FilterMessageLocalizationData
    {
        public FilterErrorCode Type { get; set; }
        public string Message { get; set; }
    }
}
