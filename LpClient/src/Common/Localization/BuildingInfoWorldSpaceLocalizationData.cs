/*
 * Holds the labels for level, health, damage and resource production shown next to a building.
 */
namespace Common.Localization
{
    public class BuildingInfoWorldSpaceLocalizationData
    {
        public string Level { get; set; }

        public string Health { get; set; }

        public string Damage { get; set; }

        public string ResourceProduction { get; set; }
    }
}
