/*
 * Station contribution settings as arrays: cooldowns in seconds, plastic to alloy and alloy to exo
 * conversion percentages, and the resource cost of one donation.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class StationContributionConstant : ConfigBase
    {
        public StationContributionConstant()
        { }

        public int[] CooldownTimesInSeconds { get; set; }
        public int[] PlasticToAlloyConversionPercentages { get; set; }
        public int[] AlloyToExoConversionPercentages { get; set; }
        public ResourceGroupConstant[] SingleDonationCosts { get; set; }
    }
}
