/*
 * Keeps the day's tasks in shared lists and turns progress calls into completions, rewards and
 * metrics. Progress arrives through TaskCompleteAddProgress, TryCompleteTaskWithX,
 * TryAddUniqueTask and TaskConsecutiveStopStreak; a call that moves a task from unfinished to
 * finished runs CompleteDailyTask, which stamps the server time, adds achievement points, calls
 * the subclass hook, logs a metric and fires OnDailyTaskCompleted. Subclasses implement
 * Initialize, fill the protected lists and call FireInitialized when ready. UniqueDailyTasks holds
 * target ids so each id adds progress at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Network.Requests.DailyTasks;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.DailyTasks;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.Logging;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Network.PhotonEngine;

namespace LpClient.DailyTasks
{
    /// <summary>
    /// Shared progress tracking, rewards and metrics; subclasses supply how tasks are loaded and
    /// replaced.
    /// </summary>
    public abstract class DailyTaskHandler : IDailyTaskHandler
    {
        public event Action OnDailyTaskCompleted = () => { };
        public event Action OnInitialized = () => { };

        /// <summary>
        /// Set by FireInitialized only after OnInitialized listeners have run, so it is still false
        /// inside them.
        /// </summary>
        protected bool IsInitialized;
        /// <summary>
        /// Target ids already counted, as strings; filled from loaded data and by TryAddUniqueTask.
        /// </summary>
        protected readonly List<UniqueDailyTaskCommon> UniqueDailyTasks = new List<UniqueDailyTaskCommon>();
        /// <summary>
        /// Tasks active now; every lookup, the completed count and the DailyTasks array read this
        /// list.
        /// </summary>
        protected readonly List<DailyTaskData> CurrentDailyTasks = new List<DailyTaskData>();
        /// <summary>
        /// Appended by AddDailyTasksShownToday, each append logging an appeared metric.
        /// </summary>
        protected readonly List<DailyTaskData> AllDailyTasksShownToday = new List<DailyTaskData>();
        
        /// <summary>
        /// Completed count when a task was last completed; whether a call finished a task is read
        /// from the task itself.
        /// </summary>
        private int _lastCompletionCount;
        
        public abstract void Initialize();
        
        protected DailyTaskHandler()
        {
        }

        /// <summary>
        /// Returns a new array, so callers cannot add or remove tasks, though the task objects are
        /// shared.
        /// </summary>
        public DailyTaskData[] DailyTasks
        {
            get { return CurrentDailyTasks.ToArray(); }
        }

        /// <summary>
        /// Matches TaskCommon.TaskType against the type cast to byte and returns the first match;
        /// tasks without progress data are skipped and no match gives null.
        /// </summary>
        public DailyTaskData GetTaskDataOfType(DailyTaskType type)
        {
            foreach (DailyTaskData data in CurrentDailyTasks)
            {
                if (data.TaskCommon != null && data.TaskCommon.TaskType == (byte)type)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Tasks that are already completed log completed before appeared.
        /// </summary>
        public void AddDailyTasksShownToday(DailyTaskData dailyTaskData)
        {
            if (dailyTaskData.IsCompleted)
            {
                RecordMetric(dailyTaskData, "completed");
            }
            RecordMetric(dailyTaskData, "appeared");
            AllDailyTasksShownToday.Add(dailyTaskData);
        }

        /// <summary>
        /// Types with no active task are ignored.
        /// </summary>
        public void TaskConsecutiveStopStreak(DailyTaskType type)
        {
            DailyTaskData taskData = GetTaskDataOfType(type);
            if (taskData != null)
            {
                taskData.ResetProgress();
            }
        }

        /// <summary>
        /// The id is recorded even when TaskCompleteAddProgress finds no active task of that type.
        /// </summary>
        public void TryAddUniqueTask(DailyTaskType dailyTaskType, Guid targetId)
        {
            // Each target id counts once per day, whatever the task type.
            if (!IsAlreadyDoneUnique(targetId))
            {
                TaskCompleteAddProgress(dailyTaskType, 1);
                UniqueDailyTasks.Add(new UniqueDailyTaskCommon
                                     {
                                         TaskType = (int)dailyTaskType,
                                         TaskTargetId = targetId.ToString()
                                     });
            }
        }

        private bool IsAlreadyDoneUnique(Guid targetId)
        {
            foreach (UniqueDailyTaskCommon common in UniqueDailyTasks)
            {
                // Ordinal string comparison against Guid.ToString()'s default hyphenated form, so
                // loaded ids match only when stored in that form.
                if (common.TaskTargetId.Equals(targetId.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Duplicates are not filtered; IsAlreadyDoneUnique only needs one match.
        /// </summary>
        protected void AddUniqueDailyTaskCommons(UniqueDailyTaskCommon[] uniqueDailyTasks)
        {
            UniqueDailyTasks.AddRange(uniqueDailyTasks);
        }

        protected void AddRewardToPlayer(DailyTaskData taskData)
        {
            // Stamped with server time; the displayer orders completed tasks and picks bonus
            // holders from this value.
            taskData.TaskCommon.CompletionTime = ServerTime.UtcNow;

            int taskReward = (int)taskData.TaskConstant.RewardCategory;
            // The count already includes this task, so values 1 to 3 cover the first three
            // finished, e.g. category 10 with multiplier 2 awards 20.
            if (GetCompletedCount() <= 3)
            {
                DailyTasksConstant dailyTaskConstant = Conf.Instance.DailyTasksConstant;
                // The cast truncates, e.g. category 5 with multiplier 1.5 awards 7.
                taskReward = (int)(taskReward * dailyTaskConstant.FirstThreeTasksScoreMultiplier);
            }
            
            ClientCache.OwnPlayer.AddAchievementPoints(taskReward);
        }

        public int GetCompletedCount()
        {
            return CurrentDailyTasks.Count(dailyTask => dailyTask.IsCompleted);
        }

        public virtual void UpdateCurrentDailyTasks(AllianceRoleType? role = null, int? planetLevel = null)
        {
        }
        
        /// <summary>
        /// E.g. progress 3 on a task needing 5 with 4 done moves it to 7 and completes it; later
        /// calls stop at the IsCompleted guard.
        /// </summary>
        public virtual void TaskCompleteAddProgress(DailyTaskType type, int progress = 1)
        {
            DailyTaskData taskData = GetTaskDataOfType(type);
            if (taskData != null && !taskData.IsCompleted)
            {
                taskData.IncreaseCount(progress);
                int newCount = GetCompletedCount();
                // The task being completed now means this call finished it, since progress
                // only goes up on unfinished tasks.
                if (taskData.IsCompleted)
                {
                    CompleteDailyTask(type, taskData, newCount);
                }
            }
        }

        /// <summary>
        /// Each call with x at least TaskConstant.X adds one completion, e.g. X 100 with
        /// CompletionsNeeded 2 needs two qualifying calls.
        /// </summary>
        public virtual void TryCompleteTaskWithX(DailyTaskType type, int x)
        {
            DailyTaskData taskData = GetTaskDataOfType(type);
            if (taskData != null && !taskData.IsCompleted && x >= taskData.TaskConstant.X)
            {
                taskData.IncreaseCount(1);
                int newCount = GetCompletedCount();
                if (taskData.IsCompleted)
                {
                    CompleteDailyTask(type, taskData, newCount);
                }
            }
        }

        /// <summary>
        /// Listeners run before IsInitialized becomes true.
        /// </summary>
        protected void FireInitialized()
        {
            OnInitialized();
            IsInitialized = true;
        }
        
        /// <summary>
        /// count is taken after the increment, so it already includes this task.
        /// </summary>
        private void CompleteDailyTask(DailyTaskType type, DailyTaskData taskData,
                                       int count)
        {
            _lastCompletionCount = count;
            // Reward runs before ProcessTaskJustCompleted, so subclasses see the completion time
            // already set.
            AddRewardToPlayer(taskData);
            ProcessTaskJustCompleted(taskData);

            // Only DS07 also reports completion to the server; its reply is ignored.
            if (type == DailyTaskType.DS07)
            {
                MessageHandler.Instance.SendOperation(
                    new CompleteDailyTaskRequest(DailyTaskType.DS07, (short a) => { }));
            }
            
            // Metric and event come last, after the reward and the subclass hook.
            RecordMetric(taskData, "completed");
            
            OnDailyTaskCompleted();
        }

        private void RecordMetric(DailyTaskData taskData, string eventName)
        {
            DailyTaskType taskType = taskData.TaskConstant.DailyTaskType;
            string completions = "_completions" + taskData.TaskConstant.CompletionsNeeded;
            // X is left out of the metric name when it is zero or less, e.g.
            // "dailyTask:completed:DS07_completions3".
            string x = taskData.TaskConstant.X > 0 ? "_x" + taskData.TaskConstant.X : string.Empty;
            MetricsWrapper.LogMetrics(
                string.Format("dailyTask:{0}:{1}{2}{3}", eventName, taskType, completions, x));
        }

        /// <summary>
        /// Empty here; subclasses get the task after its reward and before the metric and event.
        /// </summary>
        protected virtual void ProcessTaskJustCompleted(DailyTaskData taskData)
        {
        }
    }
}
