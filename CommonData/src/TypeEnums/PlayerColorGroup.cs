/*
 * Player colour groups stored as a byte, 0 to 2, with a prefixed alias for each.
 */
namespace CommonData.TypeEnums {
    public enum PlayerColorGroup : byte {
        Default = 0,
        Premium = 1,
        Relic = 2,
        Color_Group_Premium = Premium,
        Color_Group_Relic = Relic,
        Color_Group_Default = Default,
    }
}
