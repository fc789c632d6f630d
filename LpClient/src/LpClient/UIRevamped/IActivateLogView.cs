/*
 * Declares the activity log view: it shows a list of entries, appends one, sets a notification
 * count and closes. It raises events for the log button and for action, disabled-action,
 * extra-info and replay presses on an entry; replay passes the attack entry type.
 */
using System;
using LpClient.UIRevamped.ActivityLog;

namespace LpClient.UIRevamped
{
	public interface IActivateLogView
	{
		event Action  OnActivityLogButtonPressed;
		event Action<ActivityLogEntryData> OnActionButtonPress;
		event Action<ActivityLogEntryData> OnDisabledActionButtonPress;
		event Action<ActivityLogEntryData> OnExtraInfoButtonPress;
		event Action<PlayerActivityAttackEntryData> OnReplayButtonPress;
		void Display(ActivityLogEntryData[] activities);
		void DisplayAdditional(ActivityLogEntryData activity);
		void SetNotificationCount(int count);
		void Close();
	}
}
