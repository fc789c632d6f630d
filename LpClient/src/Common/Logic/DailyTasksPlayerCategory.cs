using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using CommonData.TypeEnums;

namespace Common.Logic
{
    /// <summary>
    /// Groups the dailies, so that we get proper daily tasks for certain player. Data duplication in order to make it
    /// distinct before runtime
    /// </summary>
    internal class DailyTasksPlayerCategory
    {
        private readonly DailyTaskPlanetLevelRange _planetLevelRange;
        private readonly AllianceRoleType _allianceRole;
        private readonly Dictionary<DailyTaskRewardCategory, DailyTaskConstant> _tasks = 
            new Dictionary<DailyTaskRewardCategory, DailyTaskConstant>();

        public DailyTasksPlayerCategory(DailyTaskPlanetLevelRange planetLevelRange, AllianceRoleType allianceRole)
        {
            _planetLevelRange = planetLevelRange;
            _allianceRole = allianceRole;
        }

        public DailyTaskConstant[] Tasks => _tasks.Values.ToArray();

        public void TryAddTask(DailyTaskConstant dailyTaskConstant)
        {
            // do not add multiple tasks of same type 
            if (_tasks.Any(t => t.Value.DailyTaskType == dailyTaskConstant.DailyTaskType))
                return;

            // do not add multiple tasks of same reward level
            if (_tasks.ContainsKey(dailyTaskConstant.RewardCategory))
                return;

            // only add if planet level fits
            if (dailyTaskConstant.AcceptedPlanetLevelRanges.Contains(_planetLevelRange))
            {
                // only add if role...fits
                foreach (var acceptedAllianceRole in dailyTaskConstant.AcceptedAllianceRoles)
                {
                    // The task is added only when both its planet level range and the player's
                    // alliance role are accepted.
                    if (acceptedAllianceRole == _allianceRole)
                    {
                        _tasks.Add(dailyTaskConstant.RewardCategory, dailyTaskConstant);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Exactly five tasks are required; with no duplicate categories, that needs at least five
        /// reward categories.
        /// </summary>
        public bool HasEnoughTasks => _tasks.Count == 5;
    }
}
