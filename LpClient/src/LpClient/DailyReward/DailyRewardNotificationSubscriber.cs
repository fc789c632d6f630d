/*
 * Schedules and cancels local push notifications for daily rewards: one for today's resource
 * reward and up to six for upcoming chests. Each time starts from a local time of day chosen by
 * time zone and is shifted by a random number of minutes. HandleChests reads
 * _scheduledForTomorrow, which HandleDailyRewardUpdated sets, and the controller calls them in
 * that order.
 */
using System;
using Common.Enum;
using Common.Logic;
using Common.Utilities;
using CommonData.TypeEnums;
using LpClient.Localization;
using LpClient.PushNotification;
using LpClient.Utility.Generic;
using RandomGenerator = Common.Utilities.RandomGenerator;

namespace LpClient.DailyReward
{
    public class DailyRewardNotificationSubscriber
    {
        /// <summary>
        /// Hours taken off the next midnight for the time zones handled in
        /// SolveNotificationTimeForToday's first branch.
        /// </summary>
        const int MinTimeHoursForNotificationBeforeDayChanges = 2;
        const int DefaultNotificationHour = 21;
        /// <summary>
        /// Number of chest notifications HandleChests keeps placing, looping over further reward
        /// cycles if needed.
        /// </summary>
        const int ChestNotifications = 6;
        /// <summary>
        /// Bounds of the random minute offset added to every scheduled time.
        /// </summary>
        const int MinVariationMinutes = -15;
        const int MAxVariationMinutes = 15;

        readonly DailyRewardLogic _dailyRewardLogic;
        /// <summary>
        /// Set when today's resource notification was moved to the next day; HandleChests reads it.
        /// </summary>
        bool _scheduledForTomorrow;
        readonly IRandomGenerator _random;

        public DailyRewardNotificationSubscriber(DailyRewardLogic dailyRewardLogic)
        {
            _dailyRewardLogic = dailyRewardLogic;
            // Seeded from a new Guid, so each instance gets different jitter.
            _random = RandomGenerator.GetNewInstance(Guid.NewGuid());
        }

        /// <summary>
        /// If the reward is not currently available, or today's time has already passed, the
        /// resource notification is moved 24 hours later.
        /// </summary>
        public void HandleDailyRewardUpdated(DailyRewardStatus status)
        {
            DateTime scheduled = SolveNotificationTimeForToday();

            if(status != DailyRewardStatus.CurrentlyAvailable || DateTime.Now > scheduled)
            {
                scheduled = scheduled.AddHours(24);
                _scheduledForTomorrow = true;
            }

            string message = LocalizationManager.Instance.GetNotification(NotificationType.DailyRewardResource).Message;

            SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.SendNotification((int)NotificationType.DailyRewardResource, scheduled, null, message);
        }

        DateTime SolveNotificationTimeForToday()
        {
            // UTC minus local time rounded to whole hours, so UTC+3 gives -3 and UTC-5 gives 5;
            // Convert.ToInt32 rounds halves to even, so UTC+5:30 gives -6.
            int hoursBehindUtc = Convert.ToInt32((DateTime.UtcNow - DateTime.Now).TotalHours);
            const int ClosestTimeZonesWest = -5;
            const int ClosestTimeZonesEast = -2;

            DateTime scheduled;
            // Only offsets of UTC+2 to UTC+5 take this branch; for UTC+3 the hour is 24 - 3 - 2 =
            // 19, so 19:00 local, while all other zones use 21:00 local.
            if(hoursBehindUtc >= ClosestTimeZonesWest && hoursBehindUtc <= ClosestTimeZonesEast)
            {
                scheduled = DateTime.Now.Date.AddHours(24 + hoursBehindUtc - MinTimeHoursForNotificationBeforeDayChanges);
            }
            else
            {
                scheduled = DateTime.Now.Date.AddHours(DefaultNotificationHour);
            }

            int variationMinutes = GetRandomVariationMinutes();

            scheduled = scheduled.AddMinutes(variationMinutes);
            
            return scheduled;
        }

        /// <summary>
        /// Walks the chests repeatedly: the first pass schedules chests still AvailableLater and
        /// cancels the rest, and each later pass schedules every chest again, shifted by whole
        /// cycles of TotalRewardDays, until six notifications are placed.
        /// </summary>
        public void HandleChests(DailyChestRewardData[] chests)
        {
            int progressDay = _dailyRewardLogic.ProgressDay; 
            int notificationsAddedAmount = 0;
            int extraWeeks = 0;
            while(notificationsAddedAmount < ChestNotifications)
            {
                for (int i = 0; i < chests.Length; i++)
                {
                    DailyChestRewardData chest = chests[i];
                    NotificationType chestType = SolveChestNotificationType(i);
                    int chestDay = _dailyRewardLogic.GetDayFromChestNumber(i);
                    // Days from the progress day to this chest; the notification lands at today's
                    // time plus this many days.
                    int daysOffset = chestDay - progressDay;

                    // When the resource reminder was pushed to tomorrow and a chest falls on
                    // tomorrow, the resource reminder is cancelled.
                    bool canClear = _scheduledForTomorrow && daysOffset == 1;
                    if (canClear)
                    {
                        SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.CancelNotification((int)NotificationType.DailyRewardResource);
                    }

                    if (chest.Status == DailyRewardStatus.AvailableLater || extraWeeks > 0)
                    {
                        if (extraWeeks > 0)
                        {
                            // With 28 reward days, a chest 3 days ahead is scheduled 31 days ahead
                            // on the second pass.
                            daysOffset += extraWeeks*_dailyRewardLogic.TotalRewardDays;
                        }
                        DateTime scheduled = SolveNotificationTimeForToday();

                        scheduled = scheduled.AddDays(daysOffset);

                        string message = LocalizationManager.Instance.GetNotification(chestType).Message;
                        SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.SendNotification((int)chestType, scheduled, null, message);
                        ++notificationsAddedAmount;
                        if (notificationsAddedAmount >= ChestNotifications)
                        {
                            break;
                        }
                    }
                    else
                    {
                        SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.CancelNotification((int)chestType);
                    }
                }
                ++extraWeeks;
            }
        }

        int GetRandomVariationMinutes()
        {
            int random = _random.GetNext(MinVariationMinutes, MAxVariationMinutes);
            return random;
        }

        /// <summary>
        /// Chest numbers 1 to 5 map to second through sixth; 0 and any other number fall back to
        /// DailyChestFirst.
        /// </summary>
        static NotificationType SolveChestNotificationType(int chestNumber)
        {
            NotificationType type = NotificationType.DailyChestFirst;
            switch(chestNumber)
            {
                case 1:
                    type = NotificationType.DailyChestSecond;
                    break;
                case 2:
                    type = NotificationType.DailyChestThird;
                    break;
                case 3:
                    type = NotificationType.DailyChestFourth;
                    break;
                case 4:
                    type = NotificationType.DailyChestFifth;
                    break;
                case 5:
                    type = NotificationType.DailyChestSixth;
                    break;
            }

            return type;
        }
    }
}
