/*
 * Unity singleton that schedules and cancels Android local notifications by integer id and owns a
 * metrics handler for notifications. The handler is created in Awake and disposed in OnDestroy.
 * When the app resumes from pause, the manager asks the handler to check for a tapped
 * notification.
 */
using System;
using Common;
using LpClient.Metrics;
using LpClient.Utility.Generic;
using SA.Common.Pattern;
using UnityEngine;

namespace LpClient.PushNotification
{
  public class LocalNotificationManager : SingletonMonoBehaviourSimple<LocalNotificationManager>
  {
    LocalNotificationMetricsHandler _localNotificationMetricsHandler;

    protected override void Awake()
    {
      base.Awake();

      _localNotificationMetricsHandler = new LocalNotificationMetricsHandler();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      _localNotificationMetricsHandler.Dispose();
    }

    void OnApplicationPause(bool isPause)
    {
      if(!isPause)
        _localNotificationMetricsHandler.CheckNotificationTapped();
    }


    public void SendNotification(int id, DateTime time, string title, string message, bool sound = true, bool vibrate = true, bool lights = true)
    {
      // Cancelling first leaves at most one pending notification per id, so scheduling again
      // replaces the earlier one.
      CancelNotification(id);

      if(string.IsNullOrEmpty(title))
      {
        title = Application.productName;
      }

      // The Android builder takes a relative delay, so the absolute time is turned back into whole
      // seconds from now; a time 120.6 seconds ahead becomes 121.
      int delay = Convert.ToInt32((time - DateTime.Now).TotalSeconds);
      var builder = new AndroidNotificationBuilder(id, title, message, delay);
      builder.SetVibration(vibrate);

      if(!sound)
      {
        builder.SetSilentNotification();
      }

      AndroidNotificationManager.Instance.ScheduleLocalNotification(builder);
    }

    public void SendNotification(int id, int delay, string title, string message, bool sound = true, bool vibrate = true, bool lights = true)
    {
      // Converts the relative delay into an absolute local time and reuses the overload above,
      // which converts it back into seconds.
      this.SendNotification(id, DateTime.Now.AddSeconds(delay), title, message, sound, vibrate, lights);
    }

    public void CancelNotification(int id)
    {
      AndroidNotificationManager.Instance.CancelLocalNotification(id, true);
    }
  }
}
