using CommonData.TypeEnums;

namespace Common.Localization
{
    /// <summary>
    /// Name of one relic rarity. Type is an enum and is skipped when keys are generated.
    /// </summary>
    public class RelicRarityLocalizationData
    {
        public RelicRarityType Type { get; set; }
        public string RarityName { get; set; }
    }
}
