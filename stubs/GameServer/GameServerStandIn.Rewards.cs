// Part of the game-server stand-in: the one player's rewards (daily reward, daily tasks, achievements,
// chests), computed from the player's state with the client's own rules
// (Common.Logic) and kept in that state or in the fields below. The shop needs no operation here: the
// store stand-in answers every purchase unpaid, so no purchase reaches the server's validation.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Logic;
using Common.NetworkCodes;
using Common.Utilities;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.DailyTasks;
using ExitGames.Client.Photon;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        // The player's unopened chests (daily task chests and chests won as rewards).
        readonly List<ChestCommon> _chests = new List<ChestCommon>();

        public IList<ChestCommon> Chests
        {
            get { return _chests; }
        }

        partial void RegisterRewardOperations()
        {
            // A login on a later day than the last claimed reward finds the next day's reward; the unit
            // upgrades whose time has run out are finished.
            _operations[MessageSubCode.GetInitialData] = r =>
            {
                AdvanceDailyReward(DateTime.UtcNow);
                FinishUnitUpgrades(DateTime.UtcNow);
                if (_loginTime == default(DateTime))
                {
                    _loginTime = DateTime.Now;
                }
                return _state;
            };
            _operations.Add(MessageSubCode.RedeemDailyReward, r => RedeemDailyReward(DateTime.UtcNow));

            // Today's daily tasks as far as the server counted them, and the chests their completions earn.
            _operations.Add(MessageSubCode.GetPlayerDailyTasks, r => StartTaskDay(DateTime.UtcNow));
            _operations.Add(MessageSubCode.GetUniqueDailyTasks, r => _uniqueDailyTasks.Where(u => u.Key == DailiesLogic.GetGameDay(DateTime.UtcNow)).Select(u => u.Value).ToArray());
            _operations.Add(MessageSubCode.CompleteDailyTask, r => CompleteDailyTasks(DateTime.UtcNow, (int)r.Parameters[(byte)ParameterCode.DailyTaskType]));
            _operations.Add(MessageSubCode.CompleteTutorialDailyTasks, r => CompleteDailyTasks(DateTime.UtcNow, (int[])r.Parameters[(byte)ParameterCode.Type]));
            _operations.Add(MessageSubCode.GetDailyTasksChests, r => DailyTaskChests(DateTime.UtcNow));
            _operations.Add(MessageSubCode.RedeemChest, r => RedeemChest((Guid)r.Parameters[(byte)ParameterCode.ChestId], (bool)r.Parameters[(byte)ParameterCode.RedeemChestDonations], DateTime.UtcNow));
            // The achievements as of now: the unit upgrades whose time has run out finished (their upgraded stats).
            _operations.Add(MessageSubCode.GetAchievements, r => { FinishUnitUpgrades(DateTime.UtcNow); return _state.Achievements; });
            _operations.Add(MessageSubCode.RedeemAchievementReward, r => { FinishUnitUpgrades(DateTime.UtcNow); return RedeemAchievementReward((AchievementType)(int)r.Parameters[101]); });

            // The relics of the player's alliance: opened, closed or sold for alliance credits.
            _operations.Add(MessageSubCode.ActivateRelic, r => SetRelicState((Guid)r.Parameters[(byte)ParameterCode.RelicId], RelicState.Open));
            _operations.Add(MessageSubCode.DeactivateRelic, r => SetRelicState((Guid)r.Parameters[(byte)ParameterCode.RelicId], RelicState.Closed));
            _operations.Add(MessageSubCode.SellRelic, r => SellRelic((Guid)r.Parameters[(byte)ParameterCode.RelicId]));

            RegisterLeaderboardOperations();
        }

        readonly List<PlayerDailyTaskCommon> _dailyTasks = new List<PlayerDailyTaskCommon>();

        // The daily tasks' records of the player, a record a task and game day.
        public IList<PlayerDailyTaskCommon> DailyTasks
        {
            get { return _dailyTasks; }
        }

        // As the client counts its daily tasks, only those that it holds today (StartTaskDay): the
        // minutes played before a request count first; a request whose Task flag says it advanced a
        // daily task counts a completion of each task that such a request advances, but an attack's
        // end counts by the attack (CountAttackTasks); a collector gathered from counts its unique
        // harvest once a day.
        partial void CountDailyTasks(MessageSubCode subCode, OperationRequest request)
        {
            var now = DateTime.UtcNow;
            var today = DailiesLogic.GetGameDay(now);
            var held = _dailyTasks.Where(t => t.Date == today).Select(t => t.TaskType).ToArray();
            if (_loginTime == default(DateTime) || held.Length == 0)
            {
                return;
            }
            var playTime = DailiesLogic.GetAllTasks().FirstOrDefault(t => t.DailyTaskType == DailyTaskType.PlayXMinutes);
            if (playTime != null && held.Contains((int)playTime.DailyTaskType) && DailiesLogic.SolvePlayTimeMinutes(_loginTime, DateTime.Now, 0) >= playTime.X)
            {
                CompleteDailyTasks(now, (int)DailyTaskType.PlayXMinutes);
            }
            object flag;
            if (subCode == MessageSubCode.EndBattle || subCode == MessageSubCode.EndAiBattle)
            {
                var battleId = (Guid)request.Parameters[(byte)(subCode == MessageSubCode.EndBattle ? ParameterCode.BattleId : ParameterCode.AttackId)];
                PlayerCommon defender;
                var levelDifference = _defenders.TryGetValue(battleId, out defender) ? defender.Level - _state.Player.Level : 0;
                CountAttackTasks(now, held, (AttackType)_battles[battleId].AttackType, levelDifference, (bool)request.Parameters[(byte)ParameterCode.AttackerWon]);
            }
            else if (request.Parameters.TryGetValue((byte)ParameterCode.Task, out flag) && (bool)flag)
            {
                var advanced = LpClient.DailyTasks.DailyTasksForRequests.GetDailyTaskTypesForRequest(subCode).Select(t => (int)t);
                CompleteDailyTasks(now, advanced.Intersect(held).ToArray());
            }
            if (subCode == MessageSubCode.GatherResources && held.Contains((int)DailyTaskType.UniqueBuildingHarvest))
            {
                var target = request.Parameters[(byte)ParameterCode.TargetBuildingId].ToString();
                if (!_uniqueDailyTasks.Any(u => u.Key == today && u.Value.TaskTargetId == target))
                {
                    _uniqueDailyTasks.Add(new KeyValuePair<string, UniqueDailyTaskCommon>(today, new UniqueDailyTaskCommon { TaskType = (int)DailyTaskType.UniqueBuildingHarvest, TaskTargetId = target }));
                    CompleteDailyTasks(now, (int)DailyTaskType.UniqueBuildingHarvest);
                }
            }
        }

        // An attack that yields rewards at its level difference, as the client's daily task
        // subscriber counts its end: won, it advances the wins in a row, and a player attack the
        // attack wins; lost, it breaks the wins in a row not completed yet.
        void CountAttackTasks(DateTime now, int[] held, AttackType type, int levelDifference, bool won)
        {
            if (!new PlayerLevelLogic().CheckIfYieldsRewards(type, levelDifference))
            {
                return;
            }
            if (!won)
            {
                var streak = DailiesLogic.GetAllTasks().FirstOrDefault(t => t.DailyTaskType == DailyTaskType.ConsecutiveCombatWins);
                var today = DailiesLogic.GetGameDay(now);
                var record = _dailyTasks.FirstOrDefault(t => t.Date == today && t.TaskType == (int)DailyTaskType.ConsecutiveCombatWins);
                if (streak != null && record != null && record.CompletionCount < streak.CompletionsNeeded)
                {
                    record.CompletionCount = 0;
                }
                return;
            }
            var advanced = type == AttackType.Player ? new[] { DailyTaskType.ConsecutiveCombatWins, DailyTaskType.AttackWin } : new[] { DailyTaskType.ConsecutiveCombatWins };
            CompleteDailyTasks(now, advanced.Select(t => (int)t).Intersect(held).ToArray());
        }

        public IList<KeyValuePair<string, UniqueDailyTaskCommon>> UniqueDailyTasks
        {
            get { return _uniqueDailyTasks; }
        }

        // The daily task chests earned, by game day and chest type.
        public IDictionary<string, ChestCommon> DailyTaskChestsEarned
        {
            get { return _dailyTaskChests; }
        }

        // When the player logged in first (local time, as the play time rules count it).
        DateTime _loginTime;
        // The unique targets of the tasks that the server recorded, by game day.
        readonly List<KeyValuePair<string, UniqueDailyTaskCommon>> _uniqueDailyTasks = new List<KeyValuePair<string, UniqueDailyTaskCommon>>();
        readonly Dictionary<string, ChestCommon> _dailyTaskChests = new Dictionary<string, ChestCommon>();

        PlayerDailyTaskCommon[] TodaysDailyTasks(DateTime now)
        {
            var today = DailiesLogic.GetGameDay(now);
            return _dailyTasks.Where(t => t.Date == today).ToArray();
        }

        // Today's tasks answered: from then on the client's handler holds them and counts them, so
        // each of the day's tasks that the server holds no record of is recorded (no completion yet).
        PlayerDailyTaskCommon[] StartTaskDay(DateTime now)
        {
            var tasks = TodaysDailyTasks(now);
            foreach (var constant in DailiesLogic.GetAllTasks().Where(c => !tasks.Any(t => t.TaskType == (int)c.DailyTaskType)))
            {
                _dailyTasks.Add(new PlayerDailyTaskCommon { Date = DailiesLogic.GetGameDay(now), TaskType = (int)constant.DailyTaskType, RewardCategory = (int)constant.RewardCategory });
            }
            return tasks;
        }

        // Counts a step of each task not completed yet; a task that completes (a day's or the
        // tutorial's) adds its points to the player's score (the first three of the day
        // multiplied), as the client adds them, and advances the daily task and points achievements.
        object CompleteDailyTasks(DateTime now, params int[] taskTypes)
        {
            var today = DailiesLogic.GetGameDay(now);
            foreach (var taskType in taskTypes)
            {
                var constant = Conf.Instance.DailyTasksConstant.DailyTasks.Concat(Conf.Instance.DailyTasksConstant.TutorialDailyTasks ?? new DailyTaskConstant[0]).FirstOrDefault(t => (int)t.DailyTaskType == taskType);
                var task = _dailyTasks.FirstOrDefault(t => t.Date == today && t.TaskType == taskType);
                if (task == null)
                {
                    task = new PlayerDailyTaskCommon { Date = today, TaskType = taskType, RewardCategory = constant == null ? 0 : (int)constant.RewardCategory };
                    _dailyTasks.Add(task);
                }
                if (constant != null && task.CompletionCount >= constant.CompletionsNeeded)
                {
                    continue;
                }
                task.CompletionCount++;
                task.CompletionTime = now;
                if (constant != null && task.CompletionCount >= constant.CompletionsNeeded)
                {
                    var score = (int)constant.RewardCategory;
                    if (DailiesLogic.SolveTaskCompletionData(TodaysDailyTasks(now)).CompletedCount <= 3)
                    {
                        score = (int)(score * Conf.Instance.DailyTasksConstant.FirstThreeTasksScoreMultiplier);
                    }
                    _state.Player.Score += score;
                    AdvanceAchievement(AchievementType.DoDailyTask, 1);
                    AdvanceAchievement(AchievementType.GainAchievementPoints, score);
                }
            }
            return true;
        }

        // Adds progress to the player's achievement of the type (recorded from its first progress).
        void AdvanceAchievement(AchievementType type, int progress)
        {
            var achievement = _state.Achievements.FirstOrDefault(a => a.Type == type);
            if (achievement == null)
            {
                achievement = new AchievementCommon { Type = type };
                _state.Achievements = _state.Achievements.Concat(new[] { achievement }).ToArray();
            }
            achievement.Progress += progress;
        }

        // Three completed tasks of a day earn its bronze chest, four its silver, five its gold (the
        // contract's Normal, Rare and Unique chests).
        ChestCommon[] DailyTaskChests(DateTime now)
        {
            var today = DailiesLogic.GetGameDay(now);
            var completed = DailiesLogic.SolveTaskCompletionData(TodaysDailyTasks(now)).CompletedCount;
            var earned = new[] { ChestType.DailyTaskBronze, ChestType.DailyTaskSilver, ChestType.DailyTaskGold }.Take(Math.Max(0, completed - 2));
            foreach (var type in earned)
            {
                if (!_dailyTaskChests.ContainsKey(today + type))
                {
                    var chest = new ChestCommon { ChestId = Guid.NewGuid(), ChestType = type, PlanetLevel = _state.Player.Level };
                    _dailyTaskChests.Add(today + type, chest);
                    _chests.Add(chest);
                }
            }
            return _chests.Where(c => !c.IsRedeemed).ToArray();
        }

        // The next reward day opens once the day's reward was claimed on an earlier date; a new batch
        // of five days starts with no reward claimed.
        void AdvanceDailyReward(DateTime now)
        {
            var daily = _state.DailyReward;
            var logic = new DailyRewardLogic(_state.Player.Id, daily, new RandomGenerator());
            var claimed = logic.IsChestDay ? daily.ChestsClaimed[logic.CurrentChestNumber] : daily.RewardsClaimed[logic.CurrentBatchDay];
            if (!claimed || daily.LastReceivedTime.Date >= now.Date)
            {
                return;
            }
            daily.CurrentDay++;
            if (daily.CurrentDay % DailyRewardLogic.BatchSize == 0)
            {
                daily.RewardsClaimed = new bool[daily.RewardsClaimed.Length];
                daily.CurrentBatchPlanetLevel = _state.Player.Level;
                var chestNumber = DailyRewardLogic.GetChestNumber(daily.CurrentDay);
                daily.RewardChest = new ChestCommon { ChestId = Guid.NewGuid(), ChestType = Conf.Instance.DailyRewardConstant.Chests[chestNumber], PlanetLevel = _state.Player.Level };
            }
            if (daily.CurrentDay % (DailyRewardLogic.BatchSize * DailyRewardLogic.BatchCount) == 0)
            {
                daily.ChestsClaimed = new bool[daily.ChestsClaimed.Length];
            }
        }

        // Today's reward of the batch, by the same roll the client makes; claimed once a day.
        object RedeemDailyReward(DateTime now)
        {
            var daily = _state.DailyReward;
            var logic = new DailyRewardLogic(_state.Player.Id, daily, new RandomGenerator());
            if (logic.IsChestDay || daily.RewardsClaimed[logic.CurrentBatchDay])
            {
                throw new RefusedException(ErrorCode.OperationInvalid);
            }
            var reward = logic.RewardForToday;
            GrantReward(reward.RewardType, reward.Amount);
            daily.RewardsClaimed[logic.CurrentBatchDay] = true;
            daily.LastReceivedTime = now;
            return true;
        }

        // The next tier's gems of an achievement whose progress reached a tier not yet claimed.
        object RedeemAchievementReward(AchievementType type)
        {
            var achievement = _state.Achievements.FirstOrDefault(a => a.Type == type);
            var logic = achievement == null ? null : new AchievementLogic((int)achievement.ClaimedTiers, achievement.Progress, type);
            if (logic == null || !logic.CanClaim())
            {
                throw new RefusedException(ErrorCode.OperationInvalid);
            }
            _state.Player.Gems += logic.GetNextReward();
            achievement.ClaimedTiers++;
            return true;
        }

        // Opens a chest the player holds (the daily reward's chest on its day, or an unopened reward
        // chest) for the contents the client's chest rules give it; donated contents are not the player's.
        object RedeemChest(Guid chestId, bool donateToAlliance, DateTime now)
        {
            var daily = _state.DailyReward;
            var dailyLogic = new DailyRewardLogic(_state.Player.Id, daily, new RandomGenerator());
            var isDailyChest = daily.RewardChest != null && daily.RewardChest.ChestId == chestId;
            var chest = isDailyChest ? daily.RewardChest : _chests.FirstOrDefault(c => c.ChestId == chestId);
            if (chest == null || chest.IsRedeemed || (isDailyChest && (!dailyLogic.IsChestDay || daily.ChestsClaimed[dailyLogic.CurrentChestNumber])))
            {
                throw new RefusedException(ErrorCode.OperationInvalid);
            }
            if (!donateToAlliance)
            {
                foreach (var reward in new ChestLogic(chest.ChestId, chest.PlanetLevel, chest.ChestType).RewardsData)
                {
                    GrantReward(reward.RewardType, reward.Amount);
                }
            }
            chest.IsRedeemed = true;
            if (isDailyChest)
            {
                daily.ChestsClaimed[dailyLogic.CurrentChestNumber] = true;
                daily.LastReceivedTime = now;
            }
            return true;
        }

        // A relic of the player's alliance that is not raided nor in a raid.
        RelicCommon OwnRelic(Guid relicId)
        {
            var relic = AllianceRelics(_state.Player.AllianceId).FirstOrDefault(r => r.RelicId == relicId);
            if (relic == null || relic.State == (int)RelicState.Raided || relic.State == (int)RelicState.InRaid)
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            return relic;
        }

        object SetRelicState(Guid relicId, RelicState state)
        {
            OwnRelic(relicId).State = (int)state;
            return true;
        }

        // The relic leaves the alliance, which gets its type's compensation in alliance credits.
        object SellRelic(Guid relicId)
        {
            var relic = OwnRelic(relicId);
            _state.Relics = _state.Relics.Where(r => r != relic).ToArray();
            OwnAlliance().Alliance.AllianceCredit += Conf.Instance.GetRelicCompensation((RelicType)relic.RelicType);
            return true;
        }

        // Adds a reward to the player: resources, or unopened chests, or relics.
        void GrantReward(RewardType type, int amount)
        {
            var player = _state.Player;
            // Resources fill the station's storage and no more, as the client clamps them.
            var storage = CollectorCalculator.GetMaxPlayerStorage(_state.Buildings);
            switch (type)
            {
                case RewardType.Credit: player.Credit = Math.Min(player.Credit + amount, storage.Credit); break;
                case RewardType.Plastic: player.Plastic = Math.Min(player.Plastic + amount, storage.Plastic); break;
                case RewardType.Alloy: player.Alloy = Math.Min(player.Alloy + amount, storage.Alloy); break;
                case RewardType.Exo:
                case RewardType.Exotics: player.Exo = Math.Min(player.Exo + amount, storage.Exo); break;
                case RewardType.Gem: player.Gems += amount; break;
                case RewardType.Experience: player.TotalXP += amount; break;
                case RewardType.Score:
                case RewardType.AchievementPoint: player.Score += amount; break;
                case RewardType.Chest:
                    for (int i = 0; i < amount; i++)
                    {
                        _chests.Add(new ChestCommon { ChestId = Guid.NewGuid(), ChestType = ChestType.Normal, PlanetLevel = player.Level });
                    }
                    break;
                case RewardType.Relic:
                    _state.Relics = (_state.Relics ?? new RelicCommon[0]).Concat(Enumerable.Range(0, amount).Select(i => new RelicCommon { RelicId = Guid.NewGuid(), Level = player.Level })).ToArray();
                    break;
            }
        }
    }
}
