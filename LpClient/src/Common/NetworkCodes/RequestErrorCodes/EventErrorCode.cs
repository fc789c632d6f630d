/*
 * Event request failure reasons, with zero reserved for an unspecified failure.
 */
namespace Common.NetworkCodes.RequestErrorCodes
{
    public enum EventErrorCode
    {
        NotSpesified = 0,
        EventWon = 1,
        EventOver = 2
    }
}
