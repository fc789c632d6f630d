using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Utilities;
using CommonData;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using DailyTasks = CommonData.TypeEnums.DailyTasks;
using SubServerCommon.Utilities;
using TimeProvider = SubServerCommon.Utilities.TimeProvider;

namespace Common.Logic
{
    /// <summary>
    /// Picks one player's daily tasks deterministically from the day seed, planet level range and
    /// alliance role, so the same inputs give the same five tasks on repeated calls.
    /// </summary>
    public class DailiesLogic
    {
        private readonly DailyTaskPlanetLevelRange _planetLevelRange;
        private readonly AllianceRoleType _allianceRole;
        private readonly IRandomGenerator _random;
        private readonly int _seed;
        private readonly DailyTaskConstant[] _allTasks;

        public DailiesLogic(int planetLevel, AllianceRoleType allianceRole, IRandomGenerator random)
        {
            _planetLevelRange = PlayerLevelLogic.SolvePlanetLevelRange(planetLevel);
            _allianceRole = allianceRole;
            _random = random;
            // The seed is the UTC year plus the day of the month, so it repeats every month on the
            // same day number and equals, for example, 2024 + 5 = 2029 on the fifth of any month
            // in that year.
            _seed = TimeProvider.Current.UtcNow.Year + TimeProvider.Current.UtcNow.Day;
            // The active task list is captured once here, so a task whose activation or
            // deactivation time passes while this instance lives does not change its selection.
            _allTasks = GetAllTasks();
        }

        /// <summary>
        /// Gets active dailies. Dailies have activation and deactivation dates. This method return all daily task constants which are active.
        /// </summary>
        /// <returns></returns>
        public static DailyTaskConstant[] GetAllTasks()
        {
            var allTasks = Conf.Instance.DailyTasksConstant.DailyTasks;

            // A task counts from its activation time onward, inclusive.
            var onlyOldTasks = allTasks.Where(t => TimeProvider.Current.UtcNow >= t.TaskActivationDate).ToArray();

            // deactivation date might not exist
            var onlyActiveTasks =
                onlyOldTasks.Where(
                    t =>
                        t.TaskDeactivationDate == default(DateTime) ||
                        TimeProvider.Current.UtcNow < t.TaskDeactivationDate).ToArray();
            return onlyActiveTasks.ToArray();
        }

        /// <summary>
        /// This is only meant to be used to decide client side whether to show daily event.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsTaskOn(DailyTasks.DailyTaskType type)
        {
            var tasks = GetDailyTasks();
            if (tasks.Any(t => t.DailyTaskType == type))
                return true;
            return false;
        }

        public DailyTaskConstant[] GetDailyTasks()
        {
            // Re-initializing with the same seed on every call makes repeated calls return the
            // same selection rather than advancing the generator.
            _random.Initialize(_seed);
            var randomlySelectedTasks = new List<DailyTaskConstant>();
            // Works on a copy so removing drawn tasks leaves the cached active task list intact.
            randomlySelectedTasks.AddRange(_allTasks);

            var playerCategory = new DailyTasksPlayerCategory(_planetLevelRange, _allianceRole);

            // The do-while draws at least once, so an empty active task list fails inside the body
            // with an index error instead of reaching the exception below.
            do
            {
                var nextIndex = _random.GetNext(0, randomlySelectedTasks.Count);
                var selectedTask = randomlySelectedTasks[nextIndex];
                playerCategory.TryAddTask(selectedTask);
                // Each drawn task is removed whether or not it was accepted, so the loop always
                // ends once the list is empty.
                randomlySelectedTasks.Remove(selectedTask);
            }
            while (!playerCategory.HasEnoughTasks && randomlySelectedTasks.Count > 0);

            // Fewer than five matching tasks, each with a distinct type and reward category, is
            // treated as a configuration error rather than returning a short list.
            if (!playerCategory.HasEnoughTasks)
            {
                throw new InvalidOperationException("Tasks can't be filled, needs more tasks to the config!");
            }
            return playerCategory.Tasks;
        }

        public static TaskCompletionData SolveTaskCompletionData(IPlayerDailyTaskData[] taskDatas)
        {
            var allTasks = GetAllTasks();
            var completionCount = 0;
            var score = 0;
            foreach (var playerDailyTaskData in taskDatas)
            {
                // first try looking a task with exact matching data
                var constant = GetMatchingTaskConstant(allTasks, playerDailyTaskData);

                // if there is no task constant matching to player data, this means that the game data might have changed
                // and this player data should show up as non completed. So try matching only type. At least we don't break anything
                // horribly. Hopefully... 
                if (constant == null)
                {
                    // The exact matcher already falls back to type-only matching, so this only
                    // runs when no active task has the player's type at all.
                    constant =
                        allTasks.FirstOrDefault(
                            t => (int) t.DailyTaskType == playerDailyTaskData.TaskType);
                }

                // A task with no constant of its type is neither counted nor scored.
                if (constant != null && playerDailyTaskData.CompletionCount >= constant.CompletionsNeeded)
                {
                    completionCount++;
                    // The reward category's numeric value is the score it contributes.
                    score += (int) constant.RewardCategory;
                }
            }

            var taskCompletionData = new TaskCompletionData
            {
                CompletedCount = completionCount,
                Score = score
            };
            return taskCompletionData;
        }

        public DailyTaskConstant[] SolveTasksToShow(IPlayerDailyTaskData[] completedTasks)
        {
            // Completed tasks are matched against every configured task, including inactive ones,
            // unlike the scoring method.
            var configTasks = Conf.Instance.DailyTasksConstant.DailyTasks;
            var tasksToShow = new List<DailyTaskConstant>();
            // first add all possible completed tasks
            foreach (var completedTask in completedTasks)
            {
                var constant = GetMatchingTaskConstant(configTasks, completedTask);
                if (constant != null && completedTask.CompletionCount >= constant.CompletionsNeeded)
                {
                    tasksToShow.Add(constant);
                }
            }

            // then add all the visible tasks in a group order and show only 5 of them
            var randomTasksToShow = GetDailyTasks().ToList();
            // Completed tasks come first and the result is capped at five by the loop; completed
            // tasks beyond five are all kept.
            while (tasksToShow.Count < 5 && randomTasksToShow.Count > 0)
            {
                var taskBasedOnGroup = randomTasksToShow.First();
                // A generated task is skipped when a task already shown has its reward category,
                // so each category appears at most once among the added tasks.
                if (!tasksToShow.Any(t => t.RewardCategory == taskBasedOnGroup.RewardCategory))
                {
                    // categories do not match, add this to visible tasks
                    tasksToShow.Add(taskBasedOnGroup);
                }
                randomTasksToShow.Remove(taskBasedOnGroup);
            }
            return tasksToShow.ToArray();
        }

        /// <summary>
        /// Tries to find exactly matching task constant. If none is found, tries task constant type matching.
        /// </summary>
        /// <param name="dailyTaskConstants"></param>
        /// <param name="dailyTask"></param>
        /// <returns></returns>
        private static DailyTaskConstant GetMatchingTaskConstant(DailyTaskConstant[] dailyTaskConstants, IPlayerDailyTaskData dailyTask)
        {
            var matchingConstant = dailyTaskConstants.FirstOrDefault(
                        t =>
                            (int)t.DailyTaskType == dailyTask.TaskType &&
                            (int)t.RewardCategory == dailyTask.RewardCategory);
            if (matchingConstant == null)
            {
                matchingConstant =
                    dailyTaskConstants.FirstOrDefault(
                        t => (int)t.DailyTaskType == dailyTask.TaskType);
            }
            return matchingConstant;
        }

        public static string CreateDailyTaskPartitionKey(Guid playerId, DateTime day)
        {
            var dayString = GetGameDay(day);
            return CreateDailyTaskPartitionKey(playerId, dayString);
        }

        public static string CreateDailyTaskPartitionKey(Guid playerId, string day)
        {
            // Example: a player id and day "2024:60" give "<guid>:2024:60".
            return $"{playerId}:{day}";
        }

        /// <summary>
        /// Transforms dateTime to string. This string is used to identify game day from others. 
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public static string GetGameDay(DateTime day)
        {
            // Uses day of year rather than month and day, so one day maps to one string; for
            // example, 1 March 2024 gives "2024:61".
            return $"{day.Year}:{day.DayOfYear}";
        }

        /// <summary>
        /// Solves player play time in minutes.
        /// </summary>
        /// <param name="loginTime"></param>
        /// <param name="now"></param>
        /// <param name="loggedInSeconds"></param>
        /// <returns></returns>
        public static int SolvePlayTimeMinutes(DateTime loginTime, DateTime now, int loggedInSeconds)
        {
            double totalPlayTime;
            // When the login was before today's midnight, only time since midnight counts and the
            // stored seconds are ignored.
            if (loginTime < now.Date)
            {
                // player logged in before this Date.At so the seconds of this Date needs to be determined by now
                totalPlayTime = (now - now.Date).TotalSeconds;
            }
            else
            {
                totalPlayTime = (now - loginTime).TotalSeconds + loggedInSeconds;
            }
            // Truncates toward zero, so 119 seconds give 1 minute.
            return (int)TimeSpan.FromSeconds(totalPlayTime).TotalMinutes;
        }
    }
}
