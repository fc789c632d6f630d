using System.Xml.Serialization;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Settings for one relic type, looked up by RelicType.
    /// </summary>
    public class RelicTypeConstant : ConfigBase
    {
        public RelicTypeConstant() { }

        /// <summary>
        /// Identification for the relic.
        /// </summary>
        public RelicType RelicType { get; set; }

        /// <summary>
        /// Layout for the asteroids and buildings around the relic.
        /// </summary>
        public RelicLayoutConstant RelicLayout { get; set; }

        /// <summary>
        /// When the first alliance captures a relic this value is used to define the minimum boost.
        /// </summary>
        public int MinFirstBoost{ get; set; }

        /// <summary>
        /// When the first alliance captures a relic this value is used to define the maximum boost.
        /// </summary>
        public int MaxFirstBoost { get; set; }

        /// <summary>
        ///  How much resources compensated for sellin a relic.
        /// </summary>
        [XmlComment(Value = "How much resources compensated for sellin a relic.")]
        public int AllianceCreditCompensationForSoldRelic { get; set; }
    }
}
