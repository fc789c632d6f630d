/*
 * Describes one building type's stats. Per-level arrays cover capacity, collection rate, damage,
 * ranges, fire rate, health, shields, upgrade costs and times, vaults and XP. Scalars serve
 * special weapons such as mines, black holes, corroders, long-distance AOE and the fast shooter.
 * Type ties the entry to one BuildingType, and GetMaxUpgradeLevel is its only method.
 */
using System.Xml.Serialization;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class BuildingConstant : ConfigBase
    {
        public BuildingConstant()
        { }

        [XmlComment(Value = "Used with long distance aoe")]
        public float AdditionalRocketDelay { get; set; }

        public float[] AoeRange { get; set; }

        [XmlComment(Value = "Used with long distance aoe")]
        public int ProjectileCount { get; set; }

        [XmlComment(Value = "Defines how long black hole / corroder is active")]
        public int ActiveTimeSeconds { get; set; }

        public int[] Capacity { get; set; }
        public float[] CollectionRate { get; set; }
        public int[] Damage { get; set; }
        public float[] DamageRange { get; set; }

        [XmlComment(Value = "Defines how long it takes for mines to blow up.")]
        public float DetonationDelay { get; set; }

        public float[] FireRate { get; set; }

        /// <summary>
        /// The fast shooter's hit sectors come as three probability and radius pairs, and each
        /// probability is a separate int.
        /// </summary>
        [XmlComment(Value = "Chance for the fast shooter building to hit the first sector.")]
        public int FirstSectorProbabilityPercentage { get; set; }

        [XmlComment(Value = "For the fast shooter building.")]
        public float FirstSectorRadius { get; set; }

        public int[] MaxHealth { get; set; }

        [XmlComment(Value = "Minimum pull distance for black hole.")]
        public float MinPullDistance { get; set; }

        /// <summary>
        /// Per-level minimum range, kept apart from Range; nothing here orders the two.
        /// </summary>
        public float[] MinRange { get; set; }

        [XmlComment(Value = "Used with the corroder.")]
        public int HitChancePercentage { get; set; }

        public int CorrosionFromHitChancePercentage { get; set; }

        [XmlComment(Value = "Used with the corroder.")]
        public float OvertimeDamageDurationSeconds { get; set; }

        [XmlComment(Value = "Used with the corroder.")]
        public float OvertimeDamageInterval { get; set; }

        [XmlComment(Value = "Used with the corroder.")]
        public int[] OvertimeDamage { get; set; }

        public float ProjectileVelocity { get; set; }
        /// <summary>
        /// Primary and secondary projectile spawn positions each come from their own
        /// ProjectilePositionsConstant.
        /// </summary>
        public ProjectilePositionsConstant ProjectilePositionsPrimary { get; set; }
        public ProjectilePositionsConstant ProjectilePositionsSecondary { get; set; }

        public float PullSpeed { get; set; }
        /// <summary>
        /// Per-level count limit for this building type, next to UpgradeLevelLimit, which
        /// GetMaxUpgradeLevel reads.
        /// </summary>
        public int[] QuantityLevelLimit { get; set; }
        public int RandomTargetProbabilityPercentage { get; set; }
        public float[] Range { get; set; }
        public float RapidFireDelaySeconds { get; set; }

        [XmlComment(Value = "Recovery time used with the black hole.")]
        public int RecoveryTimeSeconds { get; set; }

        public int SecondSectorProbabilityPercentage { get; set; }
        public float SecondSectorRadius { get; set; }
        public int[] ShieldHp { get; set; }
        public float ShieldRadius { get; set; }
        /// <summary>
        /// SizeX and SizeY give the outer footprint, and InnerSizeX and InnerSizeY give a second,
        /// inner size; this type does not require the inner size to fit inside the outer one.
        /// </summary>
        public float SizeX { get; set; }
        public float SizeY { get; set; }

        public float InnerSizeX { get; set; }

        public float InnerSizeY { get; set; }

        /// <summary>
        /// Nothing here makes the three sector percentages sum to 100.
        /// </summary>
        public int ThirdSectorProbabilityPercentage { get; set; }
        public float ThirdSectorRadius { get; set; }

        [XmlComment(Value = "Trigger range for a mine.")]
        public float[] TriggerRange { get; set; }
        public BuildingType Type { get; set; }
        public ResourceGroupConstant[] UpgradeCost { get; set; }
        public int[] UpgradeLevelLimit { get; set; }

        [XmlComment(Value = "Upgrade time in seconds.")]
        public int[] UpgradeTime { get; set; }
        /// <summary>
        /// Vault capacity holds resource groups per entry, while VaultPercentage holds plain
        /// floats.
        /// </summary>
        public ResourceGroupConstant[] VaultCapacity { get; set; }
        public float[] VaultPercentage { get; set; }

        [XmlComment(Value = "Xp received for succesfully building/upgrading building.")]
        public int[] XPReward { get; set; }

        /// <summary>
        /// Returns the last entry of UpgradeLevelLimit as the top level; for {3, 5, 8} it returns
        /// 8, and for {8, 5} it returns 5 because the array is read by position, not searched for
        /// its largest value.
        /// </summary>
        public int GetMaxUpgradeLevel()
        {
            // A null or empty array answers 0 instead of indexing at -1, so a building with no
            // limits configured reports level 0.
            if (UpgradeLevelLimit != null && UpgradeLevelLimit.Length > 0)
            {
                return UpgradeLevelLimit[UpgradeLevelLimit.Length - 1];
            }

            return 0;
        }

    }
}
