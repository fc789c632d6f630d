/*
 * Builds the regular daily task lists from server data, using the player's alliance role and
 * planet level. Initialize sends two requests. The player task response first refills the list of
 * tasks shown today, then derives the current tasks from it, then signals initialization; this
 * order means the current list is built from fresh server state. UpdateCurrentDailyTasks can be
 * called again later with another role or planet level, and any task the logic picks that has no
 * server record gets a placeholder record added to both lists.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.DailyTasks;
using Combat.Network.Requests.DailyTasks;
using Common.Constants;
using Common.Logic;
using Common.Utilities;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Network.PhotonEngine;

namespace LpClient.DailyTasks
{
    /// <summary>
    /// Handles daily task initializing and logic.
    /// </summary>
    public sealed class NormalDailyTaskHandler : DailyTaskHandler
    {
        // initialise after planet is loaded.
        public override void Initialize()
        {
            // always update the tasks.
            var dailiesLogic = GetDailiesLogic();

            // The request includes remote device tasks only when the rescue task is enabled for
            // the current role and planet level.
            var includeRemoteDevices = dailiesLogic.IsTaskOn(DailyTaskType.RescueRemoteDevice);
            
            MessageHandler.Instance.SendOperation(new GetPlayerDailyTasksRequest(includeRemoteDevices, (s, dailyTaskCommons) =>
            {
                // Initialise status of daily tasks.
                InitializeWithTasksFromServer(dailyTaskCommons);
                UpdateCurrentDailyTasks();
                FireInitialized();
            }));

            MessageHandler.Instance.SendOperation(new GetUniqueDailyTasksRequest((short s, UniqueDailyTaskCommon[] u) =>
            {
                AddUniqueDailyTaskCommons(u);
            }));
        }

        private void InitializeWithTasksFromServer(PlayerDailyTaskCommon[] playerDailyTasks)
        {
            // Server tasks whose type matches none of the tasks the logic selects are dropped, so
            // the shown list holds only tasks with a matching constant.
            AllDailyTasksShownToday.Clear();
            var dailiesLogic = GetDailiesLogic();
            for (var taskIndex = 0; taskIndex < playerDailyTasks.Length; taskIndex++)
            {
                var dailyTaskCommon = playerDailyTasks[taskIndex];
                var tasksToShow = dailiesLogic.SolveTasksToShow(playerDailyTasks);
                // Matching compares the enum value cast to byte with the stored byte, so a record
                // whose TaskType equals (byte)DailyTaskType.Scan pairs with the Scan constant.
                var dailyTaskConstant = tasksToShow.FirstOrDefault(t => (byte) t.DailyTaskType == dailyTaskCommon.TaskType);
                if (dailyTaskConstant != null)
                {
                    var taskData = new DailyTaskData(dailyTaskConstant, dailyTaskCommon);
                    AddDailyTasksShownToday(taskData);
                }
            }
        }

        // always initialise, even if tutorial is still going
        public override void UpdateCurrentDailyTasks(AllianceRoleType? role = null, int? planetLevel = null)
        {
            // Rebuilt on each call while the shown list is kept, so tasks shown earlier today keep
            // their records.
            CurrentDailyTasks.Clear();
            var serverTasks = (from t in AllDailyTasksShownToday select t.TaskCommon).ToArray();

            var dailiesLogic = GetDailiesLogic(role, planetLevel);
            var tasksToShow = dailiesLogic.SolveTasksToShow(serverTasks);

            foreach (var dailyTaskConstant in tasksToShow)
            {
                var shownTask = AllDailyTasksShownToday.FirstOrDefault(shownTask1 =>
                {
                    // Entries without a constant cannot match and are skipped.
                    if (shownTask1.TaskConstant == null) return false;
                    return shownTask1.TaskConstant.DailyTaskType == dailyTaskConstant.DailyTaskType;
                });
                if (shownTask != null)
                {
                    CurrentDailyTasks.Add(shownTask);
                }
                else
                {
                    // Placeholder record for a task the server has not reported: zero completions
                    // and a completion time a year before the current server time. Adding it to
                    // the shown list too lets the next call find it instead of creating another.
                    var taskCommon = new PlayerDailyTaskCommon
                    {
                        CompletionTime = ServerTime.UtcNow - TimeSpan.FromDays(365),
                        CompletionCount = 0,
                        Date = string.Empty,
                        TaskType = (byte) dailyTaskConstant.DailyTaskType
                    };
                    var taskData = new DailyTaskData(dailyTaskConstant, taskCommon);
                    CurrentDailyTasks.Add(taskData);
                    AddDailyTasksShownToday(taskData);
                }
            }
        }

        private DailiesLogic GetDailiesLogic(AllianceRoleType? role = null, int? planetLevel = null)
        {
            // Missing arguments fall back to the cached own alliance role and own planet level,
            // which is what the parameterless calls in Initialize use.
            if (!role.HasValue)
            {
                role = ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole;
            }
            if (!planetLevel.HasValue)
            {
                planetLevel = ClientCache.OwnBuildingCommonPlanet.Level;
            }
            var dailiesLogic = new DailiesLogic(planetLevel.Value, role.Value, new RandomGenerator());
            return dailiesLogic;
        }
    }
}
