using Common.Enum;

namespace Common.Localization
{
    /// <summary>
    /// The lines the Overseer says for one message type.
    /// </summary>
    public class OverseerLocalizationData
    {
        public OverseerMessage Type { get; set; }
        public string[] Messages { get; set; }
    }
}
