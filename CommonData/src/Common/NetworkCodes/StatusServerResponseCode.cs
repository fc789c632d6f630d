/*
 * Response codes numbered 0 to 3 in declaration order, with Ok as 0.
 */
namespace Common.NetworkCodes
{
    public enum StatusServerResponseCode
    {
        Ok,
        ClientUpdateNeeded,
        ServerUnderMaintenance,
        Success,
    }
}
