/*
 * Analytics resource flow direction: Source is 1, Sink is 2; zero names nothing.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source = 1,
        Sink = 2
    }
}
