using CommonData.TypeEnums;

namespace Common.Localization
{
    /// <summary>
    /// Name of one galaxy object type. Type is an enum and is skipped when keys are generated.
    /// </summary>
    public class GalaxyObjectLocalizationData
    {
        public GalaxyObjectType Type { get; set; }
        public string Name { get; set; }
    }
}
