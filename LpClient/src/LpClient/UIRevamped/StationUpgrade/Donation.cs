/*
 * Holds one donation request: its currency, its missing resource amount and whether it is instant
 * or the player's own, with values fixed after construction.
 */
using CommonData.TypeEnums;

namespace LpClient.UIRevamped.StationUpgrade
{
    public class Donation
    {
        public Donation(CurrencyType type, int neededResource, bool instantContribute, bool ownDonation)
        {
            Type = type;
            NeededResource = neededResource;
            InstantContribute = instantContribute;
            OwnDonation = ownDonation;
        }

        public CurrencyType Type { get; private set; }
        public int NeededResource { get; private set; }
        public bool InstantContribute { get; private set; }
        public bool OwnDonation { get; private set; }
    }
}
