/*
 * Chest sources; the last four names alias existing values.
 */
namespace CommonData.TypeEnums {
    public enum ChestSourceType {
        DailyReward = 0,
        DailyTask = 1,
        Event = 2,
        Raid = 3,
        Campaign = 4,
        /// <summary>
        /// Continues from Campaign as 5; LootShip is 6 and PurchasedChest 7.
        /// </summary>
        AchievementTask,
        LootShip,
        PurchasedChest,
        EVENT = Event,
        RAID = Raid,
        DailyChest = DailyReward,
        Player = DailyTask,
    }
}
