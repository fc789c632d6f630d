using System;
using LpClient.UIRevamped.ActivityLog;
using LpClient.Utility.Generic;

namespace LpClient.Initialization
{
    /// <summary>
    /// Keeps the time the player last opened the activity log in the device's persistent data.
    /// Never checked (or reset) reads as DateTime.MinValue, so every entry counts as unread.
    /// </summary>
    public class ActivityLogPersistence : IActivityLogPersistence
    {
        private const string LastCheckedTimeKey = "ActivityLogLastCheckedTime";

        public DateTime GetLastCheckedTime()
        {
            return PersistentDataExtended.Load(LastCheckedTimeKey, DateTime.MinValue);
        }

        public void UpdateLastCheckedTime()
        {
            PersistentDataExtended.SaveData(LastCheckedTimeKey, DateTime.UtcNow);
            PersistentData.SaveDataChanges();
        }

        public void ResetLastCheckedTime()
        {
            PersistentData.DeleteKey(LastCheckedTimeKey);
            PersistentData.SaveDataChanges();
        }
    }
}
