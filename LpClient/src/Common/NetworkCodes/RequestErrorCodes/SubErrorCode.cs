/*
 * Detailed failure reasons stored as a short instead of the default int. Every member has an
 * explicit value from 0 to 12, so the numbers stay fixed if members are reordered.
 */
namespace Common.NetworkCodes.RequestErrorCodes
{
    public enum SubErrorCode : short
    {
        NotSpesified = 0,
        NotEnoughResources = 1,
        OtherStationOrRelicInactive = 2,
        Full = 3,
        NotInAlliance = 4,
        Reserved = 5,
        NoPriviledges = 6,
        IncorrectLocation = 7,
        NotReady = 8, // when you need to wait some more 2 seconds - cooldown
        Expired = 9,
        NotExist = 10,
        ConnectedToOtherAccount = 11,
        MissingParameter = 12
    }
}
