using CommonData.TypeEnums.Events;

namespace Common.Localization
{
    /// <summary>
    /// Name and description of one event type.
    /// </summary>
    public class EventLocalizationData
    {
        public EventSubType Type { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
