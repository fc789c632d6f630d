/*
 * Raid loot ship timing in minutes, plus two integer percentage portions, fixed and tax.
 */
using SubServerCommon.Utilities;
using System.Xml.Serialization;
using UnityEngine.Scripting;

namespace Common.Constants
{
    public class AllianceRaidRewardConstant : ConfigBase
    {
        public AllianceRaidRewardConstant()
        {
        }
        public int RaidLootShipDeliveryTimeMinutes { get; set; }

        [XmlComment(Value = "How long does it take for raid loot ship to become unavailable.")]
        public int RaidLootShipExpirationTimeMinutes { get; set; }
        /// <summary>
        /// Fixed and tax portions are separate ints, and this type does not require them to sum to
        /// 100.
        /// </summary>
        public int FixedPortionPercentage { get; set; }
        public int TaxPortionPercentage { get; set; }
    }
}
