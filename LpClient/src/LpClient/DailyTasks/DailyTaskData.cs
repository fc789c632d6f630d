/*
 * Pairs one daily task's static definition with the player's progress record. It exposes
 * completion state and a touched flag that the controller reads and clears. Progress changes only
 * while the task is incomplete, and each change sets the touched flag.
 */
using Common.Constants;
using Common.Localization;
using CommonData.EntityCommons;
using LpClient.Localization;

namespace LpClient.DailyTasks
{
    public class DailyTaskData
    {
        public DailyTaskData(DailyTaskConstant taskConstant, PlayerDailyTaskCommon taskCommon)
        {
            TaskConstant = taskConstant;
            TaskCommon = taskCommon;
        }

        /// <summary>
        /// Set by IncreaseCount and ResetProgress, cleared only by ResetTouched.
        /// </summary>
        public bool IsTouched { get; private set; }

        public PlayerDailyTaskCommon TaskCommon { get; private set; }
        public DailyTaskConstant TaskConstant { get; private set; }
        public DailyTaskLocalizationData Localization
        {
            get
            {
                if (TaskConstant != null)
                {
                    return LocalizationManager.Instance.GetDailyTask(TaskConstant.DailyTaskType);
                }
                // Without a task definition, an empty localization is returned instead of a
                // lookup.
                return new DailyTaskLocalizationData();
            }
        }
        public bool IsCompleted
        {
            get
            {
                // Example: with CompletionsNeeded 5, a count of 5 or more counts as completed.
                return TaskCommon.CompletionCount >= TaskConstant.CompletionsNeeded;
            }
        }
        public bool BonusReceived { get; set; }

        public void ResetTouched()
        {
            IsTouched = false;
        }

        public void IncreaseCount(int amount)
        {
            // Once completed, further increases are ignored. A single increase can still
            // overshoot, for example 4 + 3 gives 7 when 5 is needed.
            if (!IsCompleted)
            {
                TaskCommon.CompletionCount += amount;
                IsTouched = true;
            }
        }

        public void ResetProgress()
        {
            // A completed task keeps its count.
            if (!IsCompleted)
            {
                TaskCommon.CompletionCount = 0;
                IsTouched = true;
            }
        }
    }
}
