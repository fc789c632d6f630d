/*
 * A renewable chance. It starts at a base percentage, drops by a fixed amount each time points are
 * won, and regains PercentageRenewal every renewal interval, never going above the base.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ChanceConstant : ConfigBase
    {
        public ChanceConstant()
        { }

        [XmlComment(Value = "Base chance for winning points which will be reduced temporarily. Chance for winning points won't ever go higher than this value.")]
        public int BasePercentageForWinningPoints { get; set; }
        /// <summary>
        /// Example: with base 50, reduction 10 and renewal 5 every 60 seconds, two wins bring the
        /// chance to 30, and two minutes later it is back at 40.
        /// </summary>
        public int PercentageRenewalIntervalSeconds { get; set; }
        public int PercentageRenewal { get; set; }

        [XmlComment(Value = "How much chance to score is reduced when alliance wins a point.")]
        public int PercentageReductionForWinningPoints { get; set; }
    }
}
