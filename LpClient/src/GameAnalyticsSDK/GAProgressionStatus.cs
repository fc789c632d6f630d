/*
 * Analytics progression states numbered 1 to 3, leaving zero undefined.
 */
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start = 1,
        Complete = 2,
        Fail = 3
    }
}
