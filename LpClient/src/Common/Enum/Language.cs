/*
 * Language codes stored in one byte; WhiskerLanguage is another name for Whisker (250).
 */
namespace Common.Enum
{
    public enum Language : byte
    {
        English = 0,
        Finnish = 1,
        Portuguese = 2,
        Spanish = 3,
        French = 4,
        German = 5,
        Italian = 6,
        Whisker = 250,
        DEBUG = 251,
        WhiskerLanguage = Whisker
    }
}
