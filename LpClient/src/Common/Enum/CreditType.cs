/*
 * Credit roles numbered from 1, so the default value 0 matches no member.
 */
namespace Common.Enum
{
    public enum CreditType
    {
        // 2.1
        Producer = 1,
        Designer = 2,
        Programmer = 3,
        Artist = 4,
        QualityAssurance = 5,
        MusicAndFX = 6,
        SpecialThanks = 7,
        Ending = 8
    }
}
