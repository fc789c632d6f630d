/*
 * Contract for a player's daily task: the date as a string, the type, the completion count and the
 * reward category.
 */
namespace CommonData.SharedDataInterfaces
{
    public interface IPlayerDailyTaskData
    {
        string Date { get; set; }

        int TaskType { get; set; }

        int CompletionCount { get; set; }

        int RewardCategory { get; set; }
    }
}
