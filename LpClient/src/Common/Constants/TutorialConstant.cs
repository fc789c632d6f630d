/*
 * Settings container for the tutorial that holds building layouts, units, starting resources,
 * rewards and the player name as public settable properties on a ConfigBase subclass.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class TutorialConstant : ConfigBase
    {
        /// <summary>
        /// An empty constructor lets the object be created first and then filled property by
        /// property.
        /// </summary>
        public TutorialConstant() { }

        /// <summary>
        /// Tutorial BOTS planet asteroid ring radius
        /// </summary>
        [XmlComment(Value = "Tutorial BOTS planet asteroid ring radius")] 
        public float AsteroidRingRadius { get; set; }

        public BuildingLayoutConstant[] InitialBuildings { get; set; }

        public BuildingLayoutConstant[] ProloguePlayerBuildings { get; set; }

        public UnitInstanceConstant[] Units { get; set; }

        public int TrainingUnitCount { get; set; }

        /// <summary>
        /// A single resource group, not an array.
        /// </summary>
        public ResourceGroupConstant InitialResource { get; set; }

        public RewardTypeConstant[] OverseerChestReward { get; set; }

        public BuildingLayoutConstant[] TutorialBotLayout { get; set; }

        public string TutorialPlayerName { get; set; }

        public GalaxyObjectConstant[] BotsAllianceLayout { get; set; }
    }
}
