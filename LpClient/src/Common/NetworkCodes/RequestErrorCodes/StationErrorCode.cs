/*
 * Station request failure reasons, implicitly numbered zero to two like the relic codes.
 */
namespace Common.NetworkCodes.RequestErrorCodes
{
    public enum StationErrorCode
    {
        NotSpesified,
        NotEnoughAllianceCredit,
        OtherStationOrRelicInactive,
    }
}
