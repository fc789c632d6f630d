/*
 * Map target ratings: None 0, Suitable 1, Hard 2.
 */
namespace CommonData.TypeEnums {
    public enum MapTargetType
    {
        None,
        Suitable,
        Hard,
    }
}
