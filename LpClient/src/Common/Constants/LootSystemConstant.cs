/*
 * Loot-ship timing and capture settings, read from XML as Configuration.LootSystemConstant.
 */
using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// Loot ship timings and capture settings.
    /// </summary>
    public class LootSystemConstant : ConfigBase
    {
        public LootSystemConstant()
        {
        }

        public int LootShipDeliveryIntervalMinutes { get; set; }
        public float CaptureDuration { get; set; }
        /// <summary>
        /// Multipliers applied to loot.
        /// </summary>
        public float[] LootMultipliers { get; set; }

        /// <summary>
        /// Event loot ships have their own delivery time, separate from the regular interval above,
        /// and expire after EventLootShipExpirationTimeMinutes.
        /// </summary>
        public int EventLootShipDeliveryTimeMinutes { get; set; }

        [XmlComment(Value = "How long does it take for event loot ship to become unavailable.")]
        public int EventLootShipExpirationTimeMinutes { get; set; }
    }
}
