/*
 * Colour choices stored in a byte: the five plain colours are fixed at 0 to 4, and the hazard
 * patterns follow in declaration order.
 */
namespace CommonData.TypeEnums {
    /// <summary>
    /// Byte-backed colour choice; numbers must stay fixed.
    /// </summary>
    public enum ColorSet : byte {
        Red = 0,
        Green = 1,
        Blue = 2,
        Orange = 3,
        Cola = 4,
        /// <summary>
        /// HazardStripeEurostileScape takes 5, and each later pattern counts up by one, ending with
        /// HazardPsychoStripeGreen at 21, well inside the byte range.
        /// </summary>
        HazardStripeEurostileScape,
        HazardStripeChaosMarineRed,
        HazardStripeEpicOrange,
        HazardDoodads,
        HazardGithub,
        HazardCaterpillarWhite,
        HazardCaterpillarYellow,
        HazardCaterpillarGreen,
        HazardCaterpillarBlue,
        HazardSmashStripeYellow,
        HazardSmashStripeBlue,
        HazardSmashStripeRed,
        HazardSmashStripeGreen,
        HazardPsychoStripeYellow,
        HazardPsychoStripeBlue,
        HazardPsychoStripeRed,
        HazardPsychoStripeGreen,
    }
}
