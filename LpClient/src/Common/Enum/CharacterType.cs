/*
 * Two character types, with Sini as 0 and Overseer as 1.
 */
namespace Common.Enum
{
    public enum CharacterType
    {
        Sini = 0,
        Overseer = 1,
    }
}
