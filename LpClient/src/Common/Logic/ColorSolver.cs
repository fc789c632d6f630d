/*
 * Classifies a player's ColorSet as premium, relic or default by membership in two fixed lists.
 * Any color found in neither list falls into the default group.
 */
using System.Linq;
using CommonData.TypeEnums;

namespace Common.Logic
{
    public static class ColorSolver
    {
        private static readonly ColorSet[] PremiumColors = new[]
        {
            ColorSet.HazardStripeEurostileScape,
            ColorSet.HazardStripeChaosMarineRed,
            ColorSet.HazardStripeEpicOrange,
            ColorSet.HazardDoodads,
            ColorSet.HazardGithub,
            ColorSet.HazardCaterpillarWhite,
            ColorSet.HazardCaterpillarYellow,
            ColorSet.HazardCaterpillarGreen,
            ColorSet.HazardCaterpillarBlue
        };

        private static readonly ColorSet[] RelicColors = new[]
        {
            ColorSet.HazardSmashStripeYellow,
            ColorSet.HazardSmashStripeBlue,
            ColorSet.HazardSmashStripeRed,
            ColorSet.HazardSmashStripeGreen,
            ColorSet.HazardPsychoStripeYellow,
            ColorSet.HazardPsychoStripeBlue,
            ColorSet.HazardPsychoStripeRed,
            ColorSet.HazardPsychoStripeGreen
        };

        public static PlayerColorGroup GetColorGroup(ColorSet playerColor)
        {
            // Premium is checked first, so a color placed in both lists would count as premium.
            if (PremiumColors.Contains(playerColor)) return PlayerColorGroup.Color_Group_Premium;
            if (RelicColors.Contains(playerColor)) return PlayerColorGroup.Color_Group_Relic;
            return PlayerColorGroup.Color_Group_Default;
        }
    }
}
