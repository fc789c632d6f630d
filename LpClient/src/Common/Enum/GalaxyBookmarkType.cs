/*
 * Galaxy bookmark kinds numbered 0 to 9, with None set apart at 999.
 */
namespace Common.Enum
{
    public enum GalaxyBookmarkType
    {
        Home = 0,
        Raid = 1,
        DefenderRaid = 2,
        Event = 3,
        Alliance = 4,
        Overseer = 5,
        Rogue = 6,
        Enemy = 7,
        OtherRelic = 8,
        OwnAllianceRelicRaid = 9,
        None = 999
    }
}
