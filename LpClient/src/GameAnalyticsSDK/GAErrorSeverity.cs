/*
 * Analytics error severities, numbered 1 for Debug through 5 for Critical; zero is unused.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Critical = 5
    }
}
