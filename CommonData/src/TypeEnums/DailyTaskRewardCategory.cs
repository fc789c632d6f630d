/*
 * Reward categories whose numeric values equal the number in each name.
 */
namespace CommonData.TypeEnums {
    public enum DailyTaskRewardCategory
    {
        Reward5 = 5,
        Reward10 = 10,
        Reward15 = 15,
        Reward20 = 20,
        Reward25 = 25
    }
}
