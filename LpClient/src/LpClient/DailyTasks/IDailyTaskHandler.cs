/*
 * Adds progress to a daily task type, one step by default.
 */
using CommonData.TypeEnums.DailyTasks;

namespace LpClient.DailyTasks
{
    public interface IDailyTaskHandler
    {
        void TaskCompleteAddProgress(DailyTaskType type, int progress = 1);
    }
}
