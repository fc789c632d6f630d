/*
 * Renders the daily task panel from DailyTaskController's current tasks and completed count.
 * Enabling the panel draws everything, starts a time-spent metric and adds three event listeners;
 * disabling removes them and logs the time spent. A task update redraws the whole panel, a chest
 * update redraws only the bar, chests and stars, and the start of any chest redemption hides the
 * panel. Sorting works on a fresh list, but the DailyTaskData objects are the controller's own, so
 * the BonusReceived flags set here are what DailyTaskEntry later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.ChestReward;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.DailyTasks;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.UIRevamped._Generic;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.DailyTasks
{
    /// <summary>
    /// Daily task panel: task list, progress bar, stars and chests, refreshed on task and chest
    /// update events while enabled.
    /// </summary>
    public class DailyTaskDisplayer : MonoBehaviour
    {
        public AbstractBar CompletionBar;
        /// <summary>
        /// Filled by position in the list sorted by points, one entry per task.
        /// </summary>
        public DailyTaskEntry[] TaskEntries;
        /// <summary>
        /// Matched by index to Bronze, Silver and Gold in DisplayChests, so at most three entries
        /// fit the chestIndices array.
        /// </summary>
        public DailyTaskChestEntry[] ChestEntries;
        /// <summary>
        /// Star a is lit when more than a tasks are completed, e.g. 2 completed lights stars 0 and
        /// 1.
        /// </summary>
        public Transform[] Stars;
        public UILabel Header;

        /// <summary>
        /// Draws before adding listeners, so the panel is current when it opens; listeners live
        /// only while enabled, matching the removals in OnDisable.
        /// </summary>
        private void OnEnable()
        {
            DisplayDailyTasks();
            // The "dailyTask" key must match the one passed to LogUiTimeSpent in OnDisable for the
            // time to be paired.
            TimeSpentMetric.SetAccessDate("dailyTask");
            Events.AddListener<DailyTaskChestsUpdatedEvent>(HandleDailyTaskChestsUpdated);
            Events.AddListener<StartRedeemingChestEvent>(HandleStartRedeemingChestEvent);
            Events.AddListener<DailyTasksUpdatedEvent>(HandleDailyTasksUpdated);
            Header.text = LocalizationManager.Instance.UITexts.DailyTaskHeader;
        }
        
        private void HandleDailyTasksUpdated(DailyTasksUpdatedEvent e)
        {
            DisplayDailyTasks();
        }

        /// <summary>
        /// Reacts to every chest redemption event, not only ones started from this panel.
        /// </summary>
        private void HandleStartRedeemingChestEvent(StartRedeemingChestEvent e)
        {
            transform.SetState(false);
        }

        /// <summary>
        /// Chest changes leave the task list as it is, so only the bar, chests and stars are
        /// redrawn.
        /// </summary>
        private void HandleDailyTaskChestsUpdated(DailyTaskChestsUpdatedEvent e)
        {
            DisplayOthers();
        }

        /// <summary>
        /// Removes the same three handlers added in OnEnable, so a hidden panel stops redrawing.
        /// </summary>
        private void OnDisable()
        {
            Events.RemoveListener<DailyTaskChestsUpdatedEvent>(HandleDailyTaskChestsUpdated);
            Events.RemoveListener<StartRedeemingChestEvent>(HandleStartRedeemingChestEvent);
            Events.RemoveListener<DailyTasksUpdatedEvent>(HandleDailyTasksUpdated);
            
            TimeSpentMetric.LogUiTimeSpent("dailyTask");
        }

        public void DisplayDailyTasks()
        {
            var tasks = new List<DailyTaskData>(Singleton<DailyTaskController>.Instance.CurrentDailyTasks);
            // Order matters: sorting by completion order first lets SetTaskBonuses mark the first
            // three finished, and only then are tasks reordered by points for display.
            SortBasedOnCompletionTimeAndPoints(tasks);
            SetTaskBonuses(tasks);
            SortTasksBasedOnPoints(tasks);
            DisplayTasks(tasks);
            DisplayOthers();
        }

        private void DisplayTasks(List<DailyTaskData> tasks)
        {
            // Assumes TaskEntries has at least as many slots as there are tasks.
            for (int a = 0; a < tasks.Count; a++)
            {
                DailyTaskData task = tasks[a];
                // Entries beyond the task count are not cleared and keep whatever they last
                // showed.
                TaskEntries[a].DisplayData(task);
            }
        }

        private void DisplayOthers()
        {
            // The controller returns 0 before it is initialized, so the bar, chests and stars then
            // show empty.
            int totalCompleted = Singleton<DailyTaskController>.Instance.CompletedCount;
            DisplayCompletionBar(totalCompleted);
            DisplayChests(totalCompleted);
            DisplayStars(totalCompleted);
        }

        /// <summary>
        /// Completed tasks go before unfinished ones, earlier completion time first; any pair that
        /// reaches no -1 branch returns 1, including two unfinished tasks.
        /// </summary>
        private void SortBasedOnCompletionTimeAndPoints(List<DailyTaskData> tasks)
        {
            tasks.Sort((task1, task2) =>
                       {
                           // Completed before unfinished, whatever the completion times.
                           if (task1.IsCompleted && !task2.IsCompleted)
                           {
                               return -1;
                           }
                           else if (task1.IsCompleted && task2.IsCompleted)
                           {
                               // Ties within the tolerance fall back to the higher reward category
                               // first.
                               if (AtSameTime(task1.TaskCommon.CompletionTime, task2.TaskCommon.CompletionTime))
                               {
                                   // Tasks finished at 12:00:00.000 and 12:00:00.005 count as
                                   // simultaneous, so a category 10 task goes before a category 5
                                   // one.
                                   if (task1.TaskConstant.RewardCategory > task2.TaskConstant.RewardCategory)
                                   {
                                       return -1;
                                   }
                               }
                               else if (task1.TaskCommon.CompletionTime < task2.TaskCommon.CompletionTime)
                               {
                                   // Otherwise the earlier completion comes first.
                                   return -1;
                               }
                           } 
                           // Covers an unfinished first task, a later completion, and a tie where
                           // task1's category is not higher.
                           return 1;
                       });
        }

        /// <summary>
        /// Every flag is cleared first, so a task pushed out of the first three loses its bonus on
        /// the next redraw; e.g. four completed tasks give bonuses to positions 0 to 2 only.
        /// </summary>
        private void SetTaskBonuses(List<DailyTaskData> tasks)
        {
            for (int i = 0; i < tasks.Count; i++)
            {
                tasks[i].BonusReceived = false;
                // Only the first three positions after the completion sort can hold a bonus, and
                // only if completed.
                if (tasks[i].IsCompleted && i < 3)
                {
                    tasks[i].BonusReceived = true;
                }
            }
        }
        
        /// <summary>
        /// Ascending by the category's integer value, e.g. categories 10, 5, 20 display as 5, 10,
        /// 20.
        /// </summary>
        private void SortTasksBasedOnPoints(List<DailyTaskData> tasks)
        {
            // Never returns 0, so equal categories keep no fixed order between calls.
            tasks.Sort((data, taskData) => (int)data.TaskConstant.RewardCategory < (int)taskData.TaskConstant.RewardCategory ? -1 : 1);
        }

        private void DisplayCompletionBar(int totalCompleted)
        {
            // Five completions fill the bar, e.g. 2 completed gives 0.4.
            CompletionBar.FillRate = (totalCompleted / 5f);
        }

        /// <summary>
        /// Chest i unlocks at i + 3 completions: Bronze at 3, Silver at 4, Gold at 5.
        /// </summary>
        private void DisplayChests(int totalCompleted)
        {
            // Empty before the controller is initialized, which leaves every entry's Chest null.
            ChestCommon[] chests = Singleton<DailyTaskController>.Instance.ChestCommons;
            var chestIndices = new[]
                               {
                                   ChestType.Bronze,
                                   ChestType.Silver,
                                   ChestType.Gold
                               };

            for (int i = 0; i < ChestEntries.Length; i++)
            {
                var data = new DailyTaskChestEntryData
                {
                    Chest = null,
                    ChestType = chestIndices[i],
                    IsUnlocked = (i + 3) <= totalCompleted,
                };
                // Chest stays null when the server list has no chest of that type.
                data.Chest = chests.FirstOrDefault(c => (c.ChestType == data.ChestType));
                ChestEntries[i].DisplayData(data);
            }
        }

        private void DisplayStars(int totalCompleted)
        {
            for (int a = 0; a < Stars.Length; a++)
            {
                // With more completions than stars, all stars are lit.
                Stars[a].SetState(a < totalCompleted);
            }
        }

        /// <summary>
        /// Order of the two dates does not matter, since the absolute difference is compared.
        /// </summary>
        private bool AtSameTime(DateTime d1, DateTime d2)
        {
            float tolerance = 0.01f;
            // Times under 0.01 seconds apart count as simultaneous.
            return Math.Abs((d1 - d2).TotalSeconds) < tolerance;
        }
    }
}
