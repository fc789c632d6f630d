/*
 * Drives a button that shows how many daily-task chests are still unredeemed and a marker for task
 * completions the player has not looked at yet. The marker compares the newest task completion
 * time with a last-check time stored under a fixed PersistentData key. CheckTask resets that time
 * to now and hides the marker. While enabled, the button listens to DailyTaskController events and
 * chest update events, and it unsubscribes on disable.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using Common.Logic;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.DailyTasks;
using LpClient.GUI;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.DailyTasks
{
    public class DailyTaskButton : MonoBehaviour
    {

        public Transform ChestUnredeemedContainer;
        public UILabel ChestUnredeemedAmount;
        public Transform NewCompletionNotice;

        /// <summary>
        /// MinValue until a saved time is loaded, so any completion counts as new.
        /// </summary>
        DateTime _lastCheckTime = DateTime.MinValue;
        static string LAST_CHECK_TIME_KEY = "DailyTaskLastCheckTime";

        /// <summary>
        /// Latest CompletionTime among the current tasks, or MinValue when none are completed,
        /// which keeps the marker hidden.
        /// </summary>
        DateTime LastCompletionTime
        {
            get
            {
                if (Singleton<DailyTaskController>.Instance.CompletedCount > 0)
                {
                    DateTime lastCompletion = DateTime.MinValue;
                    foreach (var t in Singleton<DailyTaskController>.Instance.CurrentDailyTasks)
                    {
                        if (t.TaskCommon.CompletionTime > lastCompletion)
                        {
                            lastCompletion = t.TaskCommon.CompletionTime;
                        }
                    }
                    return lastCompletion;
                }
                return DateTime.MinValue;
            }
        }

        int UnredeemedCount
        {
            get
            {
                ChestCommon[] c = Singleton<DailyTaskController>.Instance.ChestCommons;
                int unredeemed = c.Count(chest => !chest.IsRedeemed);

                return unredeemed;

            }
        }

        void OnEnable()
        {
            UpdateUnredeemed();
            CheckIfNewCompletions();
            Singleton<DailyTaskController>.Instance.OnDailyTaskCompleted += HandleTaskCompleted;
            Singleton<DailyTaskController>.Instance.OnInitialized += CheckIfNewCompletions;
            Events.AddListener<DailyTaskChestsUpdatedEvent>(HandleDailyTaskChestsUpdated);
        }

        void OnDisable()
        {
            Singleton<DailyTaskController>.Instance.OnDailyTaskCompleted -= HandleTaskCompleted;
            Singleton<DailyTaskController>.Instance.OnInitialized -= CheckIfNewCompletions;
            Events.RemoveListener<DailyTaskChestsUpdatedEvent>(HandleDailyTaskChestsUpdated);
        }

        /// <summary>
        /// A null or empty stored string leaves _lastCheckTime unchanged; this also reruns when the
        /// controller reports it is initialized.
        /// </summary>
        void CheckIfNewCompletions()
        {
            string checkTimeString = PersistentData.LoadData<string>(LAST_CHECK_TIME_KEY);
            if (!string.IsNullOrEmpty(checkTimeString))
            {
                _lastCheckTime = DateTimeToStringConverter.GetDateTime(checkTimeString);
            }
            NewCompletionNotice.SetState((_lastCheckTime < LastCompletionTime));
        }

        void HandleDailyTaskChestsUpdated(DailyTaskChestsUpdatedEvent e)
        {
            UpdateUnredeemed();
        }

        void HandleTaskCompleted()
        {
            UpdateUnredeemed();
            NewCompletionNotice.SetState(true);
        }

        /// <summary>
        /// The count label is optional and skipped when unassigned; the container shows only when
        /// at least one chest is unredeemed.
        /// </summary>
        void UpdateUnredeemed()
        {
            if (ChestUnredeemedAmount != null)
            {
                ChestUnredeemedAmount.text = UnredeemedCount.ToString("0");
            }
            ChestUnredeemedContainer.SetState(UnredeemedCount > 0);
        }

        /// <summary>
        /// Stamps server time and saves it in the same string format that CheckIfNewCompletions
        /// reads back.
        /// </summary>
        public void CheckTask()
        {
            _lastCheckTime = Network.ServerTime.UtcNow;
            NewCompletionNotice.SetState(false);
            PersistentData.SaveData(LAST_CHECK_TIME_KEY, DateTimeToStringConverter.GetString(_lastCheckTime));
        }
    }
}
