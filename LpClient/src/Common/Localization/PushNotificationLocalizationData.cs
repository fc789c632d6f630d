using CommonData.TypeEnums;

namespace Common.Localization
{
    /// <summary>
    /// Text of one type of push notification.
    /// </summary>
    public class PushNotificationLocalizationData
    {
        public NotificationType Type { get; set; }
        public string Message { get; set; }
    }
}
