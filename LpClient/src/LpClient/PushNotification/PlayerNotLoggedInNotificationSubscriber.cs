/*
 * Schedules two local reminder notifications, three and fourteen days ahead, each time the game
 * switches into the Login state. Awake subscribes to the post-switch event and OnDisable
 * unsubscribes. SendNotification looks up the localized text and hands it to the local
 * notification manager.
 */
using CommonData;
using TypeEnums = CommonData.TypeEnums;
using LpClient.GameState;
using GameStateType = LpClient.GameState.GameState;
using System;
using UnityEngine;

namespace LpClient.PushNotification
{
    public class PlayerNotLoggedInNotificationSubscriber : MonoBehaviour
    {
        void Awake()
        {
            GameEvents.Events.AddListener<GameEvents.InheritedGameEvents.GameStatePostSwitchEvent>(HandleGameStatePostSwitch);
        }

        void OnDisable()
        {
            GameEvents.Events.RemoveListener<GameEvents.InheritedGameEvents.GameStatePostSwitchEvent>(HandleGameStatePostSwitch);
        }

        private void HandleGameStatePostSwitch(GameEvents.InheritedGameEvents.GameStatePostSwitchEvent e)
        {
            // Only a switch into Login schedules reminders; any other target state is ignored.
            if (e.ToState == GameStateType.Login)
            {
                var reminderLogoutMessageType = TypeEnums.NotificationType.ReminderLogout3Days;
                // Delays are in seconds: 3 days is 259200 and 14 days is 1209600, both small
                // enough for the int cast in SendNotification.
                double reminderLogout3DaysDelay = TimeSpan.FromDays(3).TotalSeconds;
                SendNotification(reminderLogoutMessageType, reminderLogout3DaysDelay);

                reminderLogoutMessageType = TypeEnums.NotificationType.ReminderLogout14Days;
                double reminderLogout14DaysDelay = TimeSpan.FromDays(14).TotalSeconds;
                SendNotification(reminderLogoutMessageType, reminderLogout14DaysDelay);
            }
        }

        private static void SendNotification(TypeEnums.NotificationType type, double delay)
        {
            var message = Localization.LocalizationManager.Instance.GetNotification(type).Message;
            // The enum value doubles as the notification id, so the two reminders get different
            // ids. The int cast drops any fractional part of the delay.
            LocalNotificationManager.Instance.SendNotification((int)type, (int)delay, null, message, true, true, true);
        }
    }
}
