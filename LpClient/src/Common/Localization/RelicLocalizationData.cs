using CommonData.TypeEnums;
using UnityEngine;

namespace Common.Localization
{
    /// <summary>
    /// Name, rarity and description of one relic type. Type is an enum and is skipped when keys
    /// are generated.
    /// </summary>
    public class RelicLocalizationData
    {
        public RelicType Type { get; set; }
        public string RelicName { get; set; }
        public string RarityName { get; set; }
        public string InfoDescription { get; set; }

        /// <summary>
        /// Colour the rarity name is written in: white for normal, blue for rare, orange for
        /// unique.
        /// </summary>
        public Color GetRelicRarityColor(RelicRarityType rarity)
        {
            switch (rarity)
            {
                case RelicRarityType.Rare:
                    return new Color(0.3f, 0.6f, 1f);
                case RelicRarityType.Unique:
                    return new Color(1f, 0.6f, 0.1f);
                default:
                    return Color.white;
            }
        }
    }
}
