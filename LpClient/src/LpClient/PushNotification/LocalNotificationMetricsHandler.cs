/*
 * Logs a metric whenever the Android notification manager reports a loaded notification id. It
 * subscribes when constructed and unsubscribes on Dispose.
 */
using System;
using CommonData.TypeEnums;
using LpClient.Metrics;

namespace LpClient.PushNotification
{
  public class LocalNotificationMetricsHandler : IDisposable
  {
    public LocalNotificationMetricsHandler()
    {
      AndroidNotificationManager.Instance.OnNotificationIdLoaded += LogMetrics;
    }

    public void Dispose()
    {
      if (AndroidNotificationManager.Instance != null)
      {
        AndroidNotificationManager.Instance.OnNotificationIdLoaded -= LogMetrics;
      }
    }

    public void CheckNotificationTapped()
    {
    }

    NotificationType GetMessageType(int notificationId)
    {
      // The direct cast works because notifications are scheduled with the NotificationType value
      // as their id; an id with no matching member is logged as its number.
      return (NotificationType)notificationId;
    }

    protected void LogMetrics(int notificationId)
    {
      NotificationType messageType = GetMessageType(notificationId);

      MetricsWrapper.LogMetrics("notification:tapped:" + messageType);
    }
  }
}
