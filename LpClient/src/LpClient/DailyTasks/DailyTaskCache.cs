/*
 * Declares DailyTaskCache, whose parameterless GetDailyTasks method has an empty body.
 */
using CommonData.TypeEnums;

namespace LpClient.DailyTasks
{
    public class DailyTaskCache
    {
        public void GetDailyTasks()
        {
        }
    }
}
