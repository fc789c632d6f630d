/*
 * Reads, updates and resets the time the activity log was last checked.
 */
using System;

namespace LpClient.UIRevamped.ActivityLog
{
	public interface IActivityLogPersistence
	{
		DateTime GetLastCheckedTime();
		void UpdateLastCheckedTime();
		void ResetLastCheckedTime();
	}
}
