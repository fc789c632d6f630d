/*
 * Coordinates a player's daily tasks and their reward chests. Initialize picks a tutorial or a
 * normal task handler, with a matching chest handler, depending on whether the player was created
 * less than a day ago. It then forwards the handler's events to the controller's own events,
 * subscribes a DailyTaskSubscriber and schedules a rebuild at the next server reset. Once the
 * handler reports it is initialized, chests are fetched for the current completed count. When the
 * reset timer fires, the subscriber is unsubscribed and Start creates a fresh initializer. Until a
 * handler exists, the public properties return empty arrays or zero.
 */
using System;
using System.Linq;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.DailyTasks;
using LpClient.ChestReward;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.DailyTasks
{
    public class DailyTaskController : Singleton<DailyTaskController>
    {
        private DailyTaskChestHandler _chestHandler;
        private DailyTaskHandler _dailyTaskHandler;
        private DailyTaskSubscriber _subscriber;
        private DailyTaskInitializer _initializer;
        /// <summary>
        /// MinValue marks "not loaded yet" for the lazy load in PlayerStartDate.
        /// </summary>
        private DateTime _playerStartDate = DateTime.MinValue;

        /// <summary>
        /// Starting with empty lambdas lets the events be invoked without a null check.
        /// </summary>
        public event Action OnDailyTaskCompleted = () => { };
        public event Action OnInitialized = () => { };

        public ChestCommon[] ChestCommons
        {
            get
            {
                return _chestHandler == null
                           ? new ChestCommon[0]
                           : _chestHandler.Chests;
            }
        }

        public void UpdateChests()
        {
            if (_chestHandler != null)
            {
                _chestHandler.GetChestsIfNeeded(CompletedCount);
            }
        }

        public DailyTaskData[] CurrentDailyTasks
        {
            get
            {
                return _dailyTaskHandler == null ? new DailyTaskData[0] : _dailyTaskHandler.DailyTasks;
            }
        }

        public int CompletedCount
        {
            get
            {
                return _dailyTaskHandler == null
                           ? 0
                           : _dailyTaskHandler.GetCompletedCount();
            }
        }

        public DateTime PlayerStartDate
        {
            get
            {
                // The date is read from persistent data only while the cached value is still
                // MinValue. If the conversion itself yields MinValue, the load repeats on every
                // access.
                if (_playerStartDate == DateTime.MinValue)
                    _playerStartDate =
                        DateTimeToStringConverter.GetDateTime(
                            PersistentData.LoadData<string>(
                                LpClient.GameEvents.Subscribers.UserCreateConfirmSubscriber.
                                                PLAYER_CREATION_DATE_KEY));
                return _playerStartDate;
            }
        }

        private bool IsTutorialDailyTask
        {
            get
            {
                // An unknown start date (default, equal to MinValue) counts as not tutorial.
                // Example: a start at 10:00 UTC yesterday is still tutorial at 09:00 today and
                // stops being tutorial after 10:00.
                return PlayerStartDate != default(DateTime)
                       && PlayerStartDate + TimeSpan.FromDays(1) > DateTime.UtcNow;
            }
        }

        public void Start()
        {
            if (_initializer != null)
            {
                _initializer.Dispose();
            }
            _initializer = new DailyTaskInitializer(this);
        }
        public void Initialize()
        {
            if (IsTutorialDailyTask)
            {
                // In tutorial mode the chest handler is built from the player's start date.
                _chestHandler = new DailyTaskChestHandler(PlayerStartDate);
                _dailyTaskHandler = new TutorialDailyTaskHandler();
            }
            else
            {
                _chestHandler = new DailyTaskChestHandler();
                _dailyTaskHandler = new NormalDailyTaskHandler();
            }

            // Handlers are attached before Initialize is called, so a handler that raises its
            // events during Initialize still reaches them.
            _dailyTaskHandler.OnDailyTaskCompleted += () => { OnDailyTaskCompleted(); };
            _dailyTaskHandler.OnInitialized +=
                () =>
                    {
                        // Chests are fetched only after the tasks exist, because CompletedCount
                        // depends on them.
                        _chestHandler.GetChestsIfNeeded(CompletedCount);
                        OnInitialized();
                    };
            _dailyTaskHandler.Initialize();

            _subscriber = new DailyTaskSubscriber(_dailyTaskHandler);
            _subscriber.Subscribe();
            ScheduleReinitialization();
        }

        public void RedeemDailyTaskChest(ChestCommon chest)
        {
            var redeemingTime = ServerTime.UtcNow;
            // A tutorial redemption is stamped with the player's start date instead of the server
            // time.
            if (_dailyTaskHandler is TutorialDailyTaskHandler)
            {
                redeemingTime = PlayerStartDate;
            }
            var evt = new StartRedeemingChestEvent(chest,
                                                   CommonData.TypeEnums.ChestSourceType.Player,
                                                   redeemingTime,
                                                   () => _chestHandler.HandleChestRedemeed(chest)
                                    );
            Events.Fire(evt);
        }

        public bool CheckIfAnyOfTheTasksOnToday(DailyTaskType[] dailyTaskTypes)
        {
            return CurrentDailyTasks.Any(t => dailyTaskTypes.Contains(t.TaskConstant.DailyTaskType));
        }

        /// <summary>
        /// Reading consumes the flags. Every task's touched flag is cleared, including tasks
        /// outside the list and tasks checked after a match, so a second call returns false until
        /// new progress arrives.
        /// </summary>
        public bool CheckIfDailyTasksUpdated(DailyTaskType[] dailyTaskTypes)
        {
            var isSomeDailyTasksUpdated = false;
            foreach (DailyTaskData taskData in CurrentDailyTasks)
            {
                if(dailyTaskTypes.Contains(taskData.TaskConstant.DailyTaskType) && taskData.IsTouched)
                {
                    isSomeDailyTasksUpdated = true;
                }
                taskData.ResetTouched();
            }
            return isSomeDailyTasksUpdated;
        }
        
        public void UpdateCurrentDailyTasks(AllianceRoleType? role = null, int? planetLevel = null)
        {
            if (_dailyTaskHandler != null)
            {
                _dailyTaskHandler.UpdateCurrentDailyTasks(role, planetLevel);
                // The update event fires only when a handler exists.
                Events.Fire(new GameEvents.InheritedGameEvents.DailyTasks.DailyTasksUpdatedEvent());
            }
        }

        private void ScheduleReinitialization()
        {
            // Time remaining until the next server reset, which drives the rebuild.
            TimeSpan timeLeft = ServerTime.GetNextReset() - ServerTime.UtcNow;
            DailyTaskTimer.Instance.SetTimeLeft(timeLeft);
            // Assigning the callback replaces any earlier one, so only this controller's latest
            // reinitialization is attached.
            DailyTaskTimer.Instance.OnTimerFinshed = () => Reinitialize();
        }

        private void Reinitialize()
        {
            // The old subscriber is detached before Start, so it no longer feeds the handler being
            // replaced.
            _subscriber.Unsubscribe();
            Start();
        }
    }
}
