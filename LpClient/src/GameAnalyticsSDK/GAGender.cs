/*
 * Analytics gender values starting at 1; a default zero matches neither member.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Male = 1,
        Female = 2
    }
}
