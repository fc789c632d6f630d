namespace Common.Logic
{
    /// <summary>
    /// How many of a player's daily tasks are completed and the score they add up to.
    /// </summary>
    public class TaskCompletionData
    {
        public int CompletedCount { get; set; }
        public int Score { get; set; }
    }
}
