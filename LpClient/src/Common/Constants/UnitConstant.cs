using System.Xml.Serialization;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// NOTE: This class is constructed half manually.
    /// This class wraps unit constants created in \Config\UnitConfig.xml when
    /// Server processes are initiated.
    /// </summary>
    public class UnitConstant : ConfigBase
    {
        /// <summary>
        /// Top down constructor
        /// </summary>
        public UnitConstant() { }

        /// <summary>
        /// For fixbot and rocketeer.
        /// </summary>
        [XmlComment(Value = "For fixbot and rocketeer.")] 
        public float AoeRadius { get; set; }

        /// <summary>
        /// The per-level arrays below are indexed by unit level.
        /// </summary>
        public ResourceGroupConstant[] BuildCost { get; set; }

        public int[] BuildTime { get; set; }

        /// <summary>
        /// Used by tesla. It's important that teslas last
        /// chain is finished before next one begins.
        /// </summary>
        [XmlComment(Value = "Used by tesla. It's important that teslas last chain is finished before next one begins.")] 
        public float[] ChainChancePercentage { get; set; }

        /// <summary>
        /// Used by tesla.
        /// </summary>
        [XmlComment(Value = "Used by tesla.")] 
        public float[] ChainDamageMultiplier { get; set; }

        /// <summary>
        /// Used by tesla.
        /// </summary>
        [XmlComment(Value = "Used by tesla.")] 
        public float[] ChainRange { get; set; }

        public int[] Damage { get; set; }

        public float FireRate { get; set; }

        public float FollowingRocketDelaySeconds { get; set; }

        /* Raw value every level unit has. 
         * Unit class has unit level offset for original level 0 when unit is created.
         * Meaning this field 
         * needs to be incremented by one to get actual value 
         * that is used in a battle setup.
        */

        public int[] Health { get; set; }

        public int[] HitChancePercentage { get; set; }

        /// <summary>
        /// The per-level arrays are expected to cover every level up to MaxLevel.
        /// </summary>
        public int MaxLevel { get; set; }

        public ProjectilePositionConstant ProjectilePositionsPrimary { get; set; }

        public ProjectilePositionConstant ProjectilePositionsSecondary { get; set; }

        public float ProjectileVelocity { get; set; }

        public float[] Range { get; set; }

        /// <summary>
        /// Slots filled in the dropship.
        /// </summary>
        [XmlComment(Value = "Slots filled in the dropship.")] 
        public int SlotFillAmount { get; set; }

        public float Speed { get; set; }

        public float StealthGainFromBuilding { get; set; }

        public float[] StealthMax { get; set; }

        public float StealthRegenerationPerSecond { get; set; }

        /// <summary>
        /// Used by rocketeer.
        /// </summary>
        [XmlComment(Value = "Used by rocketeer.")] 
        public float TargetAreaRadius { get; set; }

        public float TimeInStealthSeconds { get; set; }

        public virtual UnitType Type { get; set; }

        public ResourceGroupConstant[] UpgradeCost { get; set; }

        public int[] UpgradeTime { get; set; }

        /// <summary>
        /// How many times unit can be upgraded.
        /// Unit level limit determines how many units of unit type
        /// can be created with one upgrade.
        /// Unit can be upgraded -> unit level limit ->
        /// times to enable next instance of the unit.
        /// </summary>
        public int[] UpgradeLevelLimit { get; set; }

        public int UnlockAtPlanetLevel { get; set; }

        public int[] UpgradeXPReward { get; set; }
    }
}
