/*
 * A Unity view for the activity log. It shows the entries in a list, relays entry and button
 * presses to its listeners as events, opens an extra-info panel for attack entries, and drives the
 * unread badge and the sliding panel. Each event starts with an empty delegate, so raising one
 * with no subscriber does not throw. Display sorts the entries newest first and attaches per-entry
 * callbacks before handing them to the list.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped.ActivityLog
{
    public class ActivityLogDisplayer : MonoBehaviour, IActivateLogView
    {
        public UILabel NotificationCount;
        public UIButton ActivityLogButton;
        public ListEntries Entries;
        public ActivityLogExtraDisplayer ExtraDisplayer;
        public UILabel Header;
        public GUI.Generic.ToggleSlidingButton ToggleSlidingButton;

    	public event Action OnActivityLogButtonPressed = 
    		delegate {};
    	public event Action<ActivityLogEntryData> OnActionButtonPress = 
    		delegate {};
    	public event Action<ActivityLogEntryData> OnDisabledActionButtonPress = 
    		delegate {};
    	public event Action<ActivityLogEntryData> OnExtraInfoButtonPress =
    		delegate {};
    	public event Action<PlayerActivityAttackEntryData> OnReplayButtonPress = 
    		delegate {};

        private void Awake()
        {
            // Listeners are notified first, and then the sliding panel toggles.
            ActivityLogButton.onClick.Add(new EventDelegate(() =>
            {
                OnActivityLogButtonPressed();
                ToggleSlidingButton.ActivityLogButtonOnClick();
            }));

            // Forwards replay requests from the extra panel through this view's own event.
            ExtraDisplayer.OnReplayButtonPressed += data => OnReplayButtonPress(data);
        }

        private void OnEnable()
        {
            // The header text is set on every enable, not just once.
            Header.text = LocalizationManager.Instance.UITexts.ActivityLogHeader;
        }

        public void Display(ActivityLogEntryData[] activities)
        {
            if (activities != null)
            {
                List<ActivityLogEntryData> list = new List<ActivityLogEntryData>(activities);
                // This sorts a local copy, newest first, and passes it on in place of the given
                // array.
                list.Sort((entryData, logEntryData) => -entryData.Timestamp.CompareTo(logEntryData.Timestamp));
                activities = list.ToArray();
            }

            foreach (ActivityLogEntryData activity in activities)
            {
                AddDelegates(activity);
            }

            Entries.DisplayCollection(activities);
        }

        public void DisplayAdditional(ActivityLogEntryData activity)
        {
            AddDelegates(activity);
            Entries.DisplayAdditional(activity);
        }

        /// <summary>
        /// Each entry's button callbacks are wired to raise this view's events with that same
        /// entry.
        /// </summary>
        private void AddDelegates(ActivityLogEntryData activityLogEntryData)
        {
            ActivityLogEntryData data = activityLogEntryData;
            activityLogEntryData.OnActionButtonPressed = () => OnActionButtonPress(data);
            activityLogEntryData.OnDisabledActionButtonPressed = () => OnDisabledActionButtonPress(data);
            activityLogEntryData.OnShowMoreButtonPressed = () => ShowExtra(data);
        }

        private void ShowExtra(ActivityLogEntryData activity)
        {
            // Only attack entries open the extra panel, placed at the last touch position. Every
            // entry raises OnExtraInfoButtonPress.
            if (activity.PlayerActivityType == PlayerActivityType.Attack)
            {
                PlayerActivityAttackEntryData entryData = (PlayerActivityAttackEntryData) activity;

                Vector2 mousePos = UICamera.lastTouchPosition;
                ExtraDisplayer.Display(entryData, mousePos);
                ExtraDisplayer.SetState(true);
            }
            OnExtraInfoButtonPress(activity);
        }

        public void SetNotificationCount(int count)
        {
            // A count of 3 shows "3". Zero or less hides the badge.
            if (count > 0)
            {
                NotificationCount.text = count.ToString("0");
                NotificationCount.gameObject.SetState(true);
            }
            else
            {
                NotificationCount.gameObject.SetState(false);
            }
        }

        public void Close()
        {
            // Calls the same toggle as the log button, but only while the sliding button's State
            // is true. Otherwise nothing happens.
            if (ToggleSlidingButton.State)
            {
                ToggleSlidingButton.ActivityLogButtonOnClick();
            }

        }
    }

    /// <summary>
    /// Pairs an activity type with a sprite and tint. Serializable lets Unity show and save these
    /// values as inspector fields.
    /// </summary>
    [Serializable]
    public class ActivityIconSettings
    {
        public PlayerActivityType Type;
        public Sprite Sprite;
        public Color Tint;
    }
}
