/*
 * Alliance request failure reasons; zero is the unspecified fallback value.
 */
namespace Common.NetworkCodes.RequestErrorCodes
{
    public enum AllianceErrorCode
    {
        NotSpesified = 0, // Unkown error
        NotEnoughAllianceCredit = 1
    }
}
