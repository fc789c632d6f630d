/*
 * Three classes drive the client's daily tasks through the global Events bus. DailyTaskInitializer
 * waits until both alliance members and own buildings have arrived, in either order, and then
 * calls DailyTaskController.Initialize. After that, it asks the controller to refresh tasks when
 * the player's alliance membership or role changes or an alliance station finishes construction.
 * DailyTaskSubscriber turns gameplay events such as attacks, donations, chat, harvesting, session
 * time and buildings into progress calls on DailyTaskHandler, between calls to Subscribe and
 * Unsubscribe. DailyTaskTimer is a singleton that persists across scene loads and runs a coroutine
 * that fires a callback after a given span of real time.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.DailyTasks;
using CommonData.TypeEnums.Events;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.GameEvents.InheritedGameEvents.DailyTasks;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.GameSystems.GameSessionTimer;
using LpClient.Network;
using LpClient.LootDelivery.LootDeliveryEvents;
using LpClient.ChatSystem.ChatEvents;
using LpClient.GUI.ExtendedChat.ExtendedChatEvent;
using LpClient.Utility.Generic;
using System;
using System.Collections;
using Common.Constants;
using Common.Logic;
using UnityEngine;
using EventType = CommonData.TypeEnums.Events.EventType;

namespace LpClient.DailyTasks
{
    /// <summary>
    /// Initializes the daily tasks once alliance members and own buildings are received and refreshes them on alliance changes
    /// </summary>
    public class DailyTaskInitializer : IDisposable
    {
        private readonly DailyTaskController _controller;
        /// <summary>
        /// Set once AllianceMembersReceivedEvent arrives and never cleared, so later receipts only
        /// call TryInitialize again.
        /// </summary>
        private bool _membersReceived;
        private bool _buildingsReceived;
        /// <summary>
        /// Keeps Initialize to at most one successful run per instance, even if either data event
        /// is raised again.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Listening starts in the constructor. Each AddListener here is paired with a
        /// RemoveListener in Dispose, so any new event type needs an entry in both places.
        /// </summary>
        public DailyTaskInitializer(DailyTaskController controller)
        {
            _controller = controller;

            // The private Handle overloads are chosen by the generic event type, so each
            // registration binds the overload that takes that event.
            Events.AddListener<AllianceMembersReceivedEvent>(Handle);
            Events.AddListener<OwnBuildingsReceivedEvent>(Handle);
            Events.AddListener<AllianceCreateEvent>(Handle);
            Events.AddListener<AllianceJoinEvent>(Handle);
            Events.AddListener<AllianceLeaveEvent>(Handle);
            Events.AddListener<AllianceGotKickedEvent>(Handle);
            Events.AddListener<AllianceSetPlayerRoleEvent>(Handle);
            Events.AddListener<PlayerBuildingFinishedConstructionEvent>(Handle);
        }

        /// <summary>
        /// Only alliance station completions refresh tasks. This overload passes no role, unlike
        /// the alliance handlers below.
        /// </summary>
        private void Handle(PlayerBuildingFinishedConstructionEvent e)
        {
            if(e.Building.Type == (int)BuildingType.AllianceStation)
                _controller.UpdateCurrentDailyTasks();
        }

        /// <summary>
        /// Role changes of other members are ignored; only the own player's new role is forwarded
        /// to the controller.
        /// </summary>
        private void Handle(AllianceSetPlayerRoleEvent e)
        {
            if(e.PlayerId == ClientCache.OwnPlayer.Id)
                _controller.UpdateCurrentDailyTasks(e.NewRole);
        }

        /// <summary>
        /// Being kicked is treated the same as leaving: both pass LeaveAlliance as the role.
        /// </summary>
        private void Handle(AllianceGotKickedEvent e)
        {
            _controller.UpdateCurrentDailyTasks(AllianceRoleType.LeaveAlliance);
        }

        private void Handle(AllianceLeaveEvent e)
        {
            _controller.UpdateCurrentDailyTasks(AllianceRoleType.LeaveAlliance);
        }

        /// <summary>
        /// Joining maps to the Member role; creating an alliance maps to CEO below.
        /// </summary>
        private void Handle(AllianceJoinEvent e)
        {
            _controller.UpdateCurrentDailyTasks(AllianceRoleType.Member);
        }

        private void Handle(AllianceCreateEvent e)
        {
            _controller.UpdateCurrentDailyTasks(AllianceRoleType.CEO);
        }

        private void Handle(OwnBuildingsReceivedEvent e)
        {
            _buildingsReceived = true;
            TryInitialize();
        }

        private void Handle(AllianceMembersReceivedEvent e)
        {
            _membersReceived = true;
            TryInitialize();
        }

        /// <summary>
        /// Both flags must be true. For example, if buildings arrive first, the flags are (true,
        /// false) and nothing happens. When members arrive, Initialize runs and _isInitialized is
        /// set, so a later repeat of either event does nothing. Alliance events are not gated by
        /// this and reach UpdateCurrentDailyTasks even before initialization.
        /// </summary>
        private void TryInitialize()
        {
            if (_buildingsReceived && _membersReceived && !_isInitialized)
            {
                _controller.Initialize();
                // The flag is set only after Initialize returns. If Initialize throws, the flag
                // stays false, and the next data event tries again.
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Removes the same eight listeners but leaves the flags as they are.
        /// </summary>
        public void Dispose()
        {
            Events.RemoveListener<AllianceMembersReceivedEvent>(Handle);
            Events.RemoveListener<OwnBuildingsReceivedEvent>(Handle);
            Events.RemoveListener<AllianceCreateEvent>(Handle);
            Events.RemoveListener<AllianceJoinEvent>(Handle);
            Events.RemoveListener<AllianceLeaveEvent>(Handle);
            Events.RemoveListener<AllianceGotKickedEvent>(Handle);
            Events.RemoveListener<AllianceSetPlayerRoleEvent>(Handle);
            Events.RemoveListener<PlayerBuildingFinishedConstructionEvent>(Handle);
        }
    }

    /// <summary>
    /// Subscriber for event system. Handles daily task progressing by various ingame events (builds new building for example)
    /// </summary>
    public class DailyTaskSubscriber
    {
        /// <summary>
        /// Receives every progress call this subscriber makes.
        /// </summary>
        private readonly DailyTaskHandler _handler;
        /// <summary>
        /// Last whole-minute session count that was checked. It starts at 0, so ticks during the
        /// first minute trigger no playtime check.
        /// </summary>
        private int _lastMinuteCount;

        public DailyTaskSubscriber(DailyTaskHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// Registration is separate from construction, so the owner decides when counting starts.
        /// Unsubscribe mirrors this list and must stay in sync with it.
        /// </summary>
        public void Subscribe()
        {
            Events.AddListener<AttackPreStartEvent>(HandleEvent);
            Events.AddListener<AttackDailyTasksRecordedEvent>(HandleEvent);
            Events.AddListener<BuildingResourceCollectEvent>(HandleEvent);
            Events.AddListener<RelicStartRaidEvent>(HandleEvent);
            Events.AddListener<StationRaidStartEvent>(HandleEvent);
            Events.AddListener<RedeemChestEvent>(HandleEvent);
            Events.AddListener<StationDonateEvent>(HandleEvent);
            Events.AddListener<ParticipatedEventFetchedEvent>(HandleEvent);
            Events.AddListener<SendChatEvent>(HandleEvent);
            Events.AddListener<LikePostEvent>(HandleEvent);
            Events.AddListener<GameSessionTimerEvent>(HandleEvent);
            Events.AddListener<PlayerBuildingFinishedConstructionEvent>(HandleEvent);
            Events.AddListener<BuildSceneLoadedEvent>(HandleEvent);
            Events.AddListener<CollectOverTimeLootEvent>(HandleEvent);
            Events.AddListener<AllianceJoinEvent>(HandleEvent);
            Events.AddListener<AllianceCreateEvent>(HandleEvent);
        }

        private void HandleEvent(StationDonateEvent e)
        {
            // Each donated currency has its own task; any other currency type falls through the
            // switch without progress.
            switch (e.Type)
            {
                case CurrencyType.Crystal:
                    _handler.TaskCompleteAddProgress(DailyTaskType.StationAddCryToStation);
                    break;
                case CurrencyType.Tylium:
                    _handler.TaskCompleteAddProgress(DailyTaskType.StationAddTyliumToStation);
                    break;
                case CurrencyType.Deuterium:
                    _handler.TaskCompleteAddProgress(DailyTaskType.StationAddDeuteriumToStation);
                    break;
            }
        }

        public void Unsubscribe()
        {
            Events.RemoveListener<AttackPreStartEvent>(HandleEvent);
            Events.RemoveListener<AttackDailyTasksRecordedEvent>(HandleEvent);
            Events.RemoveListener<BuildingResourceCollectEvent>(HandleEvent);
            Events.RemoveListener<RelicStartRaidEvent>(HandleEvent);
            Events.RemoveListener<StationRaidStartEvent>(HandleEvent);
            Events.RemoveListener<RedeemChestEvent>(HandleEvent);
            Events.RemoveListener<StationDonateEvent>(HandleEvent);
            Events.RemoveListener<ParticipatedEventFetchedEvent>(HandleEvent);
            Events.RemoveListener<SendChatEvent>(HandleEvent);
            Events.RemoveListener<LikePostEvent>(HandleEvent);
            Events.RemoveListener<GameSessionTimerEvent>(HandleEvent);
            Events.RemoveListener<PlayerBuildingFinishedConstructionEvent>(HandleEvent);
            Events.RemoveListener<BuildSceneLoadedEvent>(HandleEvent);
            Events.RemoveListener<CollectOverTimeLootEvent>(HandleEvent);
            Events.RemoveListener<AllianceJoinEvent>(HandleEvent);
            Events.RemoveListener<AllianceCreateEvent>(HandleEvent);
        }

        private void HandleEvent(RedeemChestEvent e)
        {
            // Redeeming a chest counts only when the loot is donated to the alliance.
            if (e.DonateToAlliance)
                _handler.TaskCompleteAddProgress(DailyTaskType.DonateLootToAlliance);
        }

        private void HandleEvent(StationRaidStartEvent e)
        {
            // Station raids and relic raids both add progress to the same AllianceBattle task.
            _handler.TaskCompleteAddProgress(DailyTaskType.AllianceBattle);
        }

        private void HandleEvent(RelicStartRaidEvent e)
        {
            _handler.TaskCompleteAddProgress(DailyTaskType.AllianceBattle);
        }

        private void HandleEvent(AttackPreStartEvent e)
        {
            // Counted when the attack starts, before any outcome is known; attack types other than
            // these two add nothing here.
            if (e.AttackType == AttackType.Annihilation)
                _handler.TaskCompleteAddProgress(DailyTaskType.DoAnnihilationAttack);
            else if (e.AttackType == AttackType.AllianceBattle)
                _handler.TaskCompleteAddProgress(DailyTaskType.AttackAllianceBase);
        }

        /// <summary>
        /// Combat results count only if PlayerLevelLogic reports that the attack yields rewards for
        /// the cached level difference. CheckEventDailyTasks at the end runs whether or not that
        /// check passes.
        /// </summary>
        private void HandleEvent(AttackDailyTasksRecordedEvent e)
        {
            NewGalaxyObjectCommon targetObject = ClientCache.AttackCache.GalaxyObject;

            bool isValid = new PlayerLevelLogic().CheckIfYieldsRewards(e.AttackType, ClientCache.AttackCache.LevelDifference);
            if (isValid)
            {
                // Regular loot attacks pass the target's id as the key for UniqueSmuggles, whether
                // or not the attacker won.
                if(e.AttackType == AttackType.RegularLoot)
                    _handler.TryAddUniqueTask(DailyTaskType.UniqueSmuggles, targetObject.TargetId);

                // A win adds to both CombatWins and ConsecutiveCombatWins and passes each
                // unit-usage count to TryCompleteTaskWithX. A loss stops the consecutive streak
                // instead.
                if (e.DidAttackerWin)
                {
                    _handler.TaskCompleteAddProgress(DailyTaskType.CombatWins);
                    _handler.TaskCompleteAddProgress(DailyTaskType.ConsecutiveCombatWins);
                    _handler.TryCompleteTaskWithX(DailyTaskType.FightersUsed, e.CombatDailyTasksCommon.FightersUsed);
                    _handler.TryCompleteTaskWithX(DailyTaskType.TanksUsed, e.CombatDailyTasksCommon.TanksUsed);
                    _handler.TryCompleteTaskWithX(DailyTaskType.SniperRifleUsed, e.CombatDailyTasksCommon.SnipersUsed);
                    _handler.TryCompleteTaskWithX(DailyTaskType.FixbotsUsed, e.CombatDailyTasksCommon.FixbotsUsed);
                    _handler.TryCompleteTaskWithX(DailyTaskType.TeslasUsed, e.CombatDailyTasksCommon.TeslasUsed);
                    _handler.TryCompleteTaskWithX(DailyTaskType.AntiShieldsUsed, e.CombatDailyTasksCommon.AntiShieldsUSed);

                    switch (e.AttackType)
                    {
                        case AttackType.NPCAttack:
                            _handler.TaskCompleteAddProgress(DailyTaskType.NpcAttacksWin);
                            break;
                        case AttackType.RegularLoot:
                            // see if the target is at least X levels higher than the player
                            DailyTaskData dailyTaskData = _handler.GetTaskDataOfType(DailyTaskType.VictoryOverHigherLevels);
                            // The comparison is skipped when no data of that type is returned.
                            // Example: own level 20 and X = 5 count against a target of level 25
                            // (20 + 5 <= 25) but not against level 24.
                            if (dailyTaskData != null)
                            {
                                DailyTaskConstant taskConstant = dailyTaskData.TaskConstant;
                                if(ClientCache.OwnPlayer.Level + taskConstant.X <= ClientCache.AttackCache.GalaxyObject.Level)
                                    _handler.TaskCompleteAddProgress(DailyTaskType.VictoryOverHigherLevels);
                            }

                            // AttackWin is added for every winning regular loot attack, whatever
                            // the outcome of the level check above.
                            _handler.TaskCompleteAddProgress(DailyTaskType.AttackWin);
                            break;
                    }
                }
                else
                {
                    _handler.TaskConsecutiveStopStreak(DailyTaskType.ConsecutiveCombatWins);
                }

                // Modifier and healer rules are checked only for attacks that yield rewards.
                CheckCombatDailyTasks(e);
            }

            CheckEventDailyTasks(e);
        }

        /// <summary>
        /// UseAllModifiers counts on a win or a loss; the four restriction tasks below count only
        /// on a win.
        /// </summary>
        private void CheckCombatDailyTasks(AttackDailyTasksRecordedEvent e)
        {
            AttackDailyTasksCommon dailyCommon = e.CombatDailyTasksCommon;

            if (dailyCommon.UseAllModifiers)
                _handler.TaskCompleteAddProgress(DailyTaskType.UseAllModifiers);

            if (e.DidAttackerWin)
            {
                if (dailyCommon.DoNotUseHealers)
                    _handler.TaskCompleteAddProgress(DailyTaskType.DoNotUseHealers);

                if (dailyCommon.DoNotUseModifiers)
                    _handler.TaskCompleteAddProgress(DailyTaskType.DoNotUseModifiers);

                if (dailyCommon.DoNotDoInvalidWaypoints)
                    _handler.TaskCompleteAddProgress(DailyTaskType.DoNotDoInvalidWaypoints);

                if (dailyCommon.UseOnlyOneSquad)
                    _handler.TaskCompleteAddProgress(DailyTaskType.UseOnlyOneSquad);
            }
        }

        /// <summary>
        /// Only wins against event objects count. The event kind comes from the subtype of
        /// CurrentSelectedNewGalaxyObjectCommon, converted through EventLogic.
        /// </summary>
        private void CheckEventDailyTasks(AttackDailyTasksRecordedEvent e)
        {
            if (e.DidAttackerWin)
            {
                if (ClientCache.AttackCache.CurrentGalaxyObjectType == GalaxyObjectType.Event)
                {
                    switch (EventLogic.ConvertToEventType((EventSubType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.SubType))
                    {
                        case EventType.QuestContainer:
                            ClientCache.EventCache.GetParticipatingEvents(eventDatas =>
                            {
                            });
                            break;
                        // Encounter and Guardian wins add CompleteEventToday directly; other event
                        // types add nothing here.
                        case EventType.Encounter:
                        case EventType.Guardian:
                            _handler.TaskCompleteAddProgress(DailyTaskType.CompleteEventToday);
                            break;
                    }
                }
            }
        }

        private void HandleEvent(BuildingResourceCollectEvent e)
        {
            // Uses the harvested building's id as the key for UniqueBuildingHarvest.
            _handler.TryAddUniqueTask(DailyTaskType.UniqueBuildingHarvest, e.BuildingCommon.Id);
        }

        /// <summary>
        /// Counts won events whose end time falls on the server's current day of year. Progress is
        /// added only once however many qualify, so two such events give one call. A null list
        /// gives none.
        /// </summary>
        private void HandleEvent(ParticipatedEventFetchedEvent e)
        {
            int numberOfTasksCompleted = 0;
            if (e.EventDataCommons != null)
            {
                foreach (EventDataCommon eventDataCommon in e.EventDataCommons)
                {
                    if (EventLogic.CheckIfEventWon(eventDataCommon, eventDataCommon.EventSubType))
                    {
                        if (eventDataCommon.EndTime.DayOfYear == ServerTime.DayOfYear)
                        {
                            numberOfTasksCompleted++;
                        }
                    }
                }
            }

            if (numberOfTasksCompleted > 0)
                _handler.TaskCompleteAddProgress(DailyTaskType.CompleteEventToday);
        }

        private void HandleEvent(SendChatEvent e)
        {
            _handler.TaskCompleteAddProgress(DailyTaskType.WriteMessagesInPublicChannel);
        }

        private void HandleEvent(LikePostEvent e)
        {
            _handler.TaskCompleteAddProgress(DailyTaskType.LikeMessagesInPublicChannel);
        }

        /// <summary>
        /// Example: 125 seconds floors to minute 2. If that differs from the last stored minute,
        /// completion count 10 plus 2 is compared with X. With X = 12, 12 &gt;= 12 adds progress. A
        /// check happens at most once per change of the minute value.
        /// </summary>
        private void HandleEvent(GameSessionTimerEvent e)
        {
            int minutesCount = Mathf.FloorToInt(e.SecondsFromSessionBegin / 60f);
            if (minutesCount != _lastMinuteCount)
            {
                DailyTaskData taskData = _handler.GetTaskDataOfType(DailyTaskType.Playtime);

                if(taskData != null)
                {
                    int totalMinutes = taskData.TaskCommon.CompletionCount + minutesCount;
                    if (totalMinutes >= taskData.TaskConstant.X)
                        _handler.TaskCompleteAddProgress(DailyTaskType.Playtime);
                }
                // Stores the raw session minutes, so the next tick compares against them.
                _lastMinuteCount = minutesCount;
            }
        }

        private void HandleEvent(CollectOverTimeLootEvent e)
        {
            // Each collection of over-time loot adds one step of progress.
            _handler.TaskCompleteAddProgress(DailyTaskType.TakeOverTimeLootHarvest);
        }

        /// <summary>
        /// Uses the same building check that runs for all own buildings when the build scene loads.
        /// </summary>
        private void HandleEvent(PlayerBuildingFinishedConstructionEvent e)
        {
            CheckBuildingTypeTutorial(e.Building);
        }

        private void HandleEvent(BuildSceneLoadedEvent e)
        {
            // Runs only when the loaded base belongs to the own player and the building list is
            // present. Each such load repeats the calls for every qualifying building.
            if(ClientCache.OwnPlayer.Id == ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId
                && ClientCache.OwnBuildings != null)
            {
                foreach(BuildingCommon building in ClientCache.OwnBuildings)
                    CheckBuildingTypeTutorial(building);
            }
        }

        private void CheckBuildingTypeTutorial(BuildingCommon building)
        {
            // A station counts once its level reaches X; for example, with X = 10, level 10 counts
            // and level 9 does not.
            if (building.Type == (int)BuildingType.AllianceStation)
            {
                DailyTaskData taskData = _handler.GetTaskDataOfType(DailyTaskType.StationMaxLevel);
                if (taskData != null && building.Level >= taskData.TaskConstant.X)
                    _handler.TaskCompleteAddProgress(DailyTaskType.StationMaxLevel);
            }
            else if (building.Type == (int)BuildingType.HypergateMt && building.Level >= 1)
            {
                _handler.TaskCompleteAddProgress(DailyTaskType.HypergateMtCount);
            }
        }

        /// <summary>
        /// Joining and creating an alliance feed the same two tasks.
        /// </summary>
        private void HandleEvent(AllianceJoinEvent e)
        {
            _handler.TaskCompleteAddProgress(DailyTaskType.AllianceParticipation);
            _handler.TaskCompleteAddProgress(DailyTaskType.AllianceSquadExpedition);
        }

        private void HandleEvent(AllianceCreateEvent e)
        {
            _handler.TaskCompleteAddProgress(DailyTaskType.AllianceParticipation);
            _handler.TaskCompleteAddProgress(DailyTaskType.AllianceSquadExpedition);
        }
    }

    /// <summary>
    /// Invokes a callback once the given time has passed
    /// </summary>
    public class DailyTaskTimer : SingletonMonobehaviour<DailyTaskTimer>
    {
        /// <summary>
        /// Invoked when the coroutine ends, or at once when RaiseTimerFinished is called directly.
        /// </summary>
        public Action OnTimerFinshed;
        /// <summary>
        /// Overwritten by every coroutine that starts, so it holds the start of the most recent
        /// one.
        /// </summary>
        private DateTime _startTime;

        protected override void Awake()
        {
            base.Awake();
            // Keeps the timer alive across scene loads, so a pending countdown keeps running when
            // the scene changes.
            DontDestroyOnLoad(Instance.gameObject);
        }

        /// <summary>
        /// Every call starts a new coroutine without stopping earlier ones, so several can run at
        /// once and each one fires the callback.
        /// </summary>
        public void SetTimeLeft(TimeSpan timeLeft)
        {
            StartCoroutine(CheckTimeLeft(timeLeft));
        }

        /// <summary>
        /// Polls UTC time once per frame. Example: a timeLeft of 90 seconds ends on the first frame
        /// at least 90 seconds after start. With zero or negative time the loop is skipped and the
        /// callback fires during StartCoroutine itself.
        /// </summary>
        IEnumerator CheckTimeLeft(TimeSpan timeLeft)
        {
            _startTime = DateTime.UtcNow;
            while(DateTime.UtcNow - _startTime < timeLeft)
            {
                yield return null;
            }
            RaiseTimerFinished();
        }

        /// <summary>
        /// Public, so callers can fire the callback without waiting for the countdown.
        /// </summary>
        public void RaiseTimerFinished()
        {
            OnTimerFinshed();
        }
    }
}
