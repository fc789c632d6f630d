/*
 * Keeps the daily-task reward chests received from the server, at most one per ChestType, and
 * requests them once the completion count reaches 3, 4 or 5. An optional date makes the request
 * name a specific game day from DailiesLogic.GetGameDay. _isGettingChests blocks a second request
 * while one is pending. DailyTaskChestsUpdatedEvent fires after each count update, each response
 * and each redeem of a held chest, so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enum;
using CommonData.EntityCommons;
using Common.Logic;
using Combat.Network.Requests.DailyTasks;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.DailyTasks;
using LpClient.Network.PhotonEngine;

namespace LpClient.DailyTasks
{
    public class DailyTaskChestHandler
    {
        readonly Dictionary<ChestType, ChestCommon> _chests = new Dictionary<ChestType, ChestCommon>();
        DateTime? _date;
        bool _isGettingChests = false;
        int _tasksCompleted;

        public DailyTaskChestHandler()
        {
        }

        public DailyTaskChestHandler(DateTime date)
        {
            _date = date;
        }

        /// <summary>
        /// Returns only the tiers the stored completion count has earned, provided those keys are
        /// held: 3 gives bronze, 4 bronze and silver, 5 all three. With 3 completions and bronze
        /// and silver stored, only bronze is returned; otherwise every stored chest comes back in
        /// dictionary enumeration order.
        /// </summary>
        public ChestCommon[] Chests
        {
            get
            {
                //Czasem klient dostanie za wczesne chesty. Naprawiamy.
                if (_tasksCompleted == 3 && _chests.ContainsKey(ChestType.DailyTaskBronze))
                {
                    return new[] { _chests[ChestType.DailyTaskBronze] };
                }
                if (_tasksCompleted == 4 && _chests.ContainsKey(ChestType.DailyTaskBronze) && _chests.ContainsKey(ChestType.DailyTaskSilver))
                {
                    return new[] { _chests[ChestType.DailyTaskBronze], _chests[ChestType.DailyTaskSilver] };
                }
                if (_tasksCompleted == 5 && _chests.ContainsKey(ChestType.DailyTaskBronze) && _chests.ContainsKey(ChestType.DailyTaskSilver) && _chests.ContainsKey(ChestType.DailyTaskGold))
                {
                    return new[] { _chests[ChestType.DailyTaskBronze], _chests[ChestType.DailyTaskSilver], _chests[ChestType.DailyTaskGold] };
                }

                return _chests.Values.ToArray();
            }
        }

        /// <summary>
        /// Stores the count first so Chests trims to it, and fires the update event even when no
        /// request is sent.
        /// </summary>
        public void GetChestsIfNeeded(int taskCompletionCount)
        {
            _tasksCompleted = taskCompletionCount;
            if (NeedsToGetChests(taskCompletionCount) && !_isGettingChests)
            {
                _isGettingChests = true;
                if (!_date.HasValue)
                {
                    MessageHandler.Instance.SendOperation(new GetDailyTasksChestsRequest(HandleGetDailyTaskChests));
                }
                else
                {
                    var gameDay = DailiesLogic.GetGameDay(_date.Value);
                    MessageHandler.Instance.SendOperation(new GetDailyTasksChestsRequest(gameDay, HandleGetDailyTaskChests));
                }
            }
            Events.Fire(new DailyTaskChestsUpdatedEvent());
        }

        /// <summary>
        /// Chests of a type already held are ignored, so the first instance received for each type
        /// stays.
        /// </summary>
        void HandleGetDailyTaskChests(short s, ChestCommon[] chests)
        {
            foreach (ChestCommon chest in chests)
            {
                if (!_chests.ContainsKey(chest.ChestType))
                {
                    _chests.Add(chest.ChestType, chest);
                }
            }
            _isGettingChests = false;
            Events.Fire(new DailyTaskChestsUpdatedEvent());
        }

        /// <summary>
        /// Fires only when the given chest is one of the held values, compared with ==.
        /// </summary>
        public void HandleChestRedemeed(ChestCommon chest)
        {
            if (_chests.Values.Any(c => c == chest))
            {
                Events.Fire(new DailyTaskChestsUpdatedEvent());
            }
        }

        /// <summary>
        /// Only the highest tier reached is checked: 5 or more asks whether gold is missing, 4
        /// silver, 3 bronze, and fewer than 3 never requests. For example, 5 completions with gold
        /// held returns false even if bronze is absent.
        /// </summary>
        bool NeedsToGetChests(int taskCompletionCount)
        {
            if (taskCompletionCount >= 5)
            {
                return !_chests.ContainsKey(ChestType.DailyTaskGold);
            }
            else if (taskCompletionCount >= 4)
            {
                return !_chests.ContainsKey(ChestType.DailyTaskSilver);
            }
            else if (taskCompletionCount >= 3)
            {
                return !_chests.ContainsKey(ChestType.DailyTaskBronze);
            }

            return false;
        }
    }
}
