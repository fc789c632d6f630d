/*
 * Describes one alliance station type. It holds per-level arrays for capacity, protection, radius,
 * repair, refund and limits, and an initial building layout with incremental layout modifications.
 * It also holds upgrade costs and contribution settings. Type ties the entry to one
 * AllianceStationType value.
 */
using System.Xml.Serialization;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class AllianceStationConstant : ConfigBase
    {
        public AllianceStationConstant()
        { }

        [XmlComment(Value = "Defines how much alliance credits can be in the bank.")]
        public int[] Capacity { get; set; }

        [XmlComment(Value = "Part of the formula defining how much player can contribute. See upgrade contribution costs excel for reference.")]
        public float[] UpgradeContributionMultiplier { get; set; }

        /// <summary>
        /// InitialLayout gives the starting buildings, and each LayoutModifications entry adds and
        /// upgrades buildings relative to the layout before it, so the entries take effect in array
        /// order.
        /// </summary>
        public BuildingLayoutConstant[] InitialLayout { get; set; }
        public StationBuildingLayoutModificationConstant[] LayoutModifications { get; set; }
        public string LongDescription { get; set; }
        /// <summary>
        /// MaxUpgradeLevel is a single value kept apart from the UpgradeLevelLimit array, which
        /// depends on alliance level; nothing here keeps the two consistent.
        /// </summary>
        public int MaxUpgradeLevel { get; set; }

        [XmlComment(Value = "Defines the protection percentage")]
        public int[] ProtectionPercentage { get; set; }

        public int[] Radius { get; set; }

        [XmlComment(Value = "Not implemented yet. Will be part of upcoming demolish station -feature.")]
        public int[] Refund { get; set; }

        [XmlComment(Value = "Repair cost in credits")]
        public int[] RepairCostPerHour { get; set; }

        /// <summary>
        /// Repair time is a float in hours, while RepairCostPerHour holds whole credits per hour.
        /// </summary>
        public float[] RepairTimeHours { get; set; }
        public AllianceStationType Type { get; set; }
        public ResourceGroupConstant[] UpgradeCost { get; set; }

        [XmlComment(Value = "Max upgrade level based on alliance level")]
        public int[] UpgradeLevelLimit { get; set; }

        [XmlComment(Value = "Limit how many station of this type can be built depends on alliance level.")]
        public int[] QuantityLevelLimit { get; set; }

        public StationContributionConstant Contributions { get; set; }
    }
}
