/*
 * Boon settings: a per-player cap, a duration in seconds, and int arrays for damage and health
 * increases.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class BoonSystemConstant : ConfigBase
    {
        public BoonSystemConstant()
        { }

        [XmlComment(Value = "Maximum amount of boon for one player.")]
        public int BoonCap { get; set; }

        public int[] DamageIncrease { get; set; }
        public float DurationInSeconds { get; set; }
        /// <summary>
        /// Health increase is given as a percentage, while DamageIncrease carries no unit in its
        /// name.
        /// </summary>
        public int[] HealthIncreasePercentage { get; set; }

    }
}
