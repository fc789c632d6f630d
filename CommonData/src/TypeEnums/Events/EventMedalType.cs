/*
 * Medal tiers 0 to 3; GLOWING follows at 4, and NONE aliases None.
 */
namespace CommonData.TypeEnums.Events {
    public enum EventMedalType
    {
        None = 0,
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        GLOWING,
        NONE = None,
    }
}
