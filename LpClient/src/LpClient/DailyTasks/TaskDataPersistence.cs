/*
 * Stores and reads one daily task's completion count and completion time in local persistent data,
 * keyed by task type. Each key is the progress prefix, the enum name and a suffix, so Scan uses
 * "TaskTypeProgressScanCompletionCount" and "TaskTypeProgressScanCompletionDate". Clear deletes
 * both keys for a fixed set of five task types.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums.DailyTasks;
using Common.Logic;
using LpClient.Utility.Generic;

namespace LpClient.DailyTasks
{
    public class TaskDataPersistence
    {
        public static string ProgressKey = "TaskTypeProgress";
        public static string ProgressCompletionCount = "CompletionCount";
        public static string ProgressCompletionDate = "CompletionDate";

        private readonly DailyTaskType _taskType;

        public TaskDataPersistence(DailyTaskType taskType)
        {
            _taskType = taskType;
        }

        private string PersistenceKey
        {
            get { return ProgressKey + _taskType; }
        }

        public void Save(PlayerDailyTaskCommon dailyTaskCommon)
        {
            // Only the count and the completion time are written; Load takes the task type from
            // the constructor argument.
            PersistentData.SaveData(PersistenceKey + ProgressCompletionCount, dailyTaskCommon.CompletionCount);
            PersistentData.SaveData(PersistenceKey + ProgressCompletionDate, DateTimeToStringConverter.GetString(dailyTaskCommon.CompletionTime));
        }

        public PlayerDailyTaskCommon Load()
        {
            
            var common = new PlayerDailyTaskCommon
            {
                TaskType = (byte)_taskType,
                CompletionCount = PersistentData.LoadData<int>(PersistenceKey + ProgressCompletionCount),
            };
            var completionTimeString = PersistentData.LoadData<String>(PersistenceKey + ProgressCompletionDate);
            // Stays DateTime.MinValue when no date string is stored or when it fails to parse.
            var c = DateTime.MinValue;
            if (!String.IsNullOrEmpty(completionTimeString))
            {
                try
                {
                    c = DateTimeToStringConverter.GetDateTime(completionTimeString);
                }
                catch (Exception)
                {
                    // An unparsable stored date is overwritten with the MinValue string, so later
                    // loads read it without failing.
                    PersistentData.SaveData(PersistenceKey + ProgressCompletionDate, DateTimeToStringConverter.GetString(c));
                }
            }
            common.CompletionTime = c;

            return common;
        }

        public static void Clear()
        {
            var deleteTaskTypes = new[] { DailyTaskType.FirstDrone, DailyTaskType.Scan, DailyTaskType.SpeedUp100S, DailyTaskType.SpeedUp500S, DailyTaskType.Harvest500Palladiums };
            foreach (var dailyTaskType in deleteTaskTypes)
            {
                PersistentData.DeleteKey(ProgressKey + dailyTaskType + ProgressCompletionCount);
                PersistentData.DeleteKey(ProgressKey + dailyTaskType + ProgressCompletionDate);
            }
        }
    }
}
