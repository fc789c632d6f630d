/*
 * Raid request failure reasons with explicit values, so their numbers stay fixed.
 */
namespace Common.NetworkCodes.RequestErrorCodes
{
    public enum RaidErrorCode
    {
        NotSpesified = 0,
        NotEnoughAllianceCredit = 1,
        RaidWon = 2,
        RaidOver = 3
    }
}
