/*
 * Raid target kinds: Station is 0, Relic is 1, and AllianceBuilding follows at 2.
 */
namespace SubServerCommon.Types {
    public enum RaidTargetType {
        Station = 0,
        Relic = 1,
        AllianceBuilding,
    }
}
