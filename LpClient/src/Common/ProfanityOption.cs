/*
 * Two profanity matching options, with MatchAll as 0 and MatchWholeWords as 1.
 */
namespace Common
{
    public enum ProfanityOption
    {
        MatchAll = 0,
        MatchWholeWords = 1
    }
}
