/*
 * Keeps a single local notification, id 3, scheduled for when all units currently in training are
 * done. Creating a unit, with or without gems, reschedules it to include the new unit. Clearing a
 * unit reschedules it for the units that remain, or cancels it when none remain. Subscriptions
 * follow the component's enable state.
 */
using CommonData;
using TypeEnums = CommonData.TypeEnums;
using CommonData.EntityCommons;
using LpClient.Audio;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.UnitEvents;
using LpClient.Localization;
using LpClient.Network;
using LpClient.Utility.Generic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitTrainedManager = LpClient.BuildingSystem.UnitTrainedManager;

namespace LpClient.PushNotification
{
    public class UnitNotificationSubscriber : MonoBehaviour
    {
        /// <summary>
        /// Static switch that PrintDebugInfo reads.
        /// </summary>
        public static bool EnableNotificationLog = true;

        /// <summary>
        /// One shared id, so every schedule or cancel targets the same pending notification.
        /// </summary>
        private const int NOTIFICATION_MESSAGE_ID = 3;

        void OnEnable()
        {
            GameEvents.Events.AddListener<UnitCreateEvent>(HandleUnitCreateEvent);
            GameEvents.Events.AddListener<UnitCreateUseGemEvent>(HandleUnitCreateUseGemEvent);
            GameEvents.Events.AddListener<UnitClearEvent>(HandleUnitClearEvent);
        }

        void OnDisable()
        {
            GameEvents.Events.RemoveListener<UnitCreateEvent>(HandleUnitCreateEvent);
            GameEvents.Events.RemoveListener<UnitCreateUseGemEvent>(HandleUnitCreateUseGemEvent);
            GameEvents.Events.RemoveListener<UnitClearEvent>(HandleUnitClearEvent);
        }

        private void HandleUnitCreateEvent(UnitCreateEvent e)
        {
            HandleUnitCreate(e.Unit);
        }

        private void HandleUnitCreateUseGemEvent(UnitCreateUseGemEvent e)
        {
            // Gem-paid creation shares the same rescheduling as normal creation.
            HandleUnitCreate(e.Unit);
        }

        private void HandleUnitCreate(UnitCommon unit)
        {
            //next delay start from now + required amount of seconds to build the newly added unit
            var listForCalculation = new List<UnitCommon>(UnitTrainedManager.Instance.GetAllTrainingUnits()) {unit};
            // The new unit is appended to the training list so its time counts toward completion.
            // Example: a completion 90.7 seconds after ServerTime.UtcNow gives a delay of 90.
            var delay = (int) SolveDelayForUnitBuildNotification(listForCalculation);
            var message = LocalizationManager.Instance.GetNotification(TypeEnums.NotificationType.UnitTrainingComplete).Message;
            LocalNotificationManager.Instance.SendNotification(NOTIFICATION_MESSAGE_ID, delay, null, message, true, true, true);

            PrintDebugInfo(NOTIFICATION_MESSAGE_ID, delay, message);
        }

        private long SolveDelayForUnitBuildNotification(List<UnitCommon> trainingUnits)
        {
            var trainingCompletionTime = UnitTrainingCalculator.GetTrainingCompletionTimeStampForAllBarracks(trainingUnits.ToArray());
            // The delay is measured against server time, not the device clock, and the cast
            // truncates it to whole seconds.
            var delay = (long) (trainingCompletionTime - ServerTime.UtcNow).TotalSeconds;
            return delay;
        }

        private void HandleUnitClearEvent(UnitClearEvent e)
        {
            var notificationId = NOTIFICATION_MESSAGE_ID;
            var trainingUnits = new List<UnitCommon>(UnitTrainedManager.Instance.GetAllTrainingUnits());

            // While units are still training, the notification moves to the new completion time;
            // once none are left, it is cancelled.
            if (trainingUnits.Any())
            {
                var delay = (int)SolveDelayForUnitBuildNotification(trainingUnits);
                var message = LocalizationManager.Instance.GetNotification(TypeEnums.NotificationType.UnitTrainingComplete).Message;
                LocalNotificationManager.Instance.SendNotification(notificationId, delay, null, message, true, true, true);
            }
            else
            {
                LocalNotificationManager.Instance.CancelNotification(notificationId);
            }
        }

        private void PrintDebugInfo(int id, int delay, string message)
        {
            if (!EnableNotificationLog)
            {
                return;
            }
        }
    }
}
