using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using Common.Logic;
using CommonData.TypeEnums.Events;

namespace Common.Constants.Event
{
    /// <summary>
    /// Scripted tutorial event: fixed buildings, timed damage from fake players and join messages.
    /// </summary>
    public class EventTutorialConstant : ConfigBase
    {
        public EventTutorialConstant()
        {
        }

        /// <summary>
        /// Chest given when the tutorial event ends.
        /// </summary>
        public ChestType RewardChestType { get; set; }
        /// <summary>
        /// Refers to a UnitLayoutConstant by its Id.
        /// </summary>
        public string UnitLayoutId { get; set; }

        public EventTutorialBuildingLayoutConstant[] Buildings { get; set; }
        public EventTutorialPlayerJoinedMessageConstant[] PlayerJoinedMessages { get; set; }

        /// <summary>
        /// Loot ship id used in the tutorial.
        /// </summary>
        public int LootshipId { get; set; }
    }

    /// <summary>
    /// A fixed building placed in the tutorial station at the given position and level.
    /// </summary>
    public class EventTutorialBuildingLayoutConstant : ConfigBase
    {
        public EventTutorialBuildingLayoutConstant()
        {
        }

        /// <summary>
        /// BuildingType of the building.
        /// </summary>
        public BuildingType BuildingType { get; set; }

        /// <summary>
        /// X position of this building in the station.
        /// </summary>
        public float PositionX { get; set; }

        /// <summary>
        /// Y position of this building in the station.
        /// </summary>
        public float PositionY { get; set; }

        /// <summary>
        /// Level of the building. 1 is the minimum level.
        /// </summary>
        public int Level { get; set; }
        
        /// <summary>
        /// true to chekc if the building is destroyed;otherwise, false.
        /// </summary>
        public bool IsDestroyed { get; set; }

        /// <summary>
        /// Constants that indicate when and how much damage should the other player do to this building.
        /// </summary>
        public EventTutorialOtherPlayerDamageConstant[] OtherPlayerDamages { get; set; }
    }

    /// <summary>
    /// Scripted damage applied SecondsFromTrigger after TriggerEvent fires.
    /// </summary>
    public class EventTutorialOtherPlayerDamageConstant : ConfigBase
    {
        public EventTutorialOtherPlayerDamageConstant()
        {
        }

        public EventTutorialTriggerEvent TriggerEvent { get; set; }

        public float SecondsFromTrigger { get; set; }

        public int DamageAmount { get; set; }
    }

    /// <summary>
    /// Scripted join message shown SecondsFromTrigger after TriggerEvent fires.
    /// </summary>
    public class EventTutorialPlayerJoinedMessageConstant : ConfigBase
    {
        public EventTutorialPlayerJoinedMessageConstant()
        {
        }

        public EventTutorialTriggerEvent TriggerEvent { get; set; }

        public float SecondsFromTrigger { get; set; }

        public string PlayerName { get; set; }
    }
}
