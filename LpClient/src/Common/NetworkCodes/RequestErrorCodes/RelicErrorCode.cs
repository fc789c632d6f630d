/*
 * Relic request failure reasons numbered implicitly from zero, so reordering shifts values.
 */
namespace Common.NetworkCodes.RequestErrorCodes
{
    public enum RelicErrorCode
    {
        NotSpesified,
        NotEnoughAllianceCredit,
        OtherStationOrRelicInactive,
    }
}
