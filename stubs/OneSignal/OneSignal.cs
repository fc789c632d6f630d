// Stand-in for the OneSignal push SDK for Unity: initialization and tags are accepted; no notification
// ever arrives and no push ids are handed out.
using System.Collections.Generic;

public class OSNotificationPayload
{
    public string title;
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationAction
{
    public string actionID;
}

public class OSNotificationOpenedResult
{
    public OSNotificationAction action;
    public OSNotification notification;
}

public class OneSignal
{
    public enum LOG_LEVEL
    {
        NONE,
        FATAL,
        ERROR,
        WARN,
        INFO,
        DEBUG,
        VERBOSE,
    }

    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification,
    }

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public class UnityBuilder
    {
        public string appID;
        public OSInFocusDisplayOption displayOption = OSInFocusDisplayOption.InAppAlert;
        public NotificationReceived notificationReceivedDelegate;
        public NotificationOpened notificationOpenedDelegate;

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            displayOption = display;
            return this;
        }

        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
            notificationReceivedDelegate = inNotificationReceivedDelegate;
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpenedDelegate = inNotificationOpenedDelegate;
            return this;
        }

        public void EndInit()
        {
            builder = this;
        }
    }

    internal static UnityBuilder builder;
    static readonly Dictionary<string, string> _tags = new Dictionary<string, string>();

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder { appID = appID };
    }

    public static void SendTag(string tagName, string tagValue)
    {
        // Tags are only held in this dictionary in this stub, while OneSignal sends them to its
        // service for the device.
        _tags[tagName] = tagValue;
    }

    // The push service is never reached, so no player id and push token are ever handed out.
    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate) { }
}
