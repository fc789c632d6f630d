using Common.Enum;

namespace Common.Localization
{
    /// <summary>
    /// The lines Sini says for one help topic.
    /// </summary>
    public class SiniHelpLocalizationData
    {
        public SiniHelp Type { get; set; }
        public string[] Messages { get; set; }
    }
}
