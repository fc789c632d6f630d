/*
 * Two player object kinds, with Planet as 0 and Portal as 1.
 */
namespace Common.Enum
{
    public enum PlayerObjectType
    {
        Planet,
        Portal
    }
}
