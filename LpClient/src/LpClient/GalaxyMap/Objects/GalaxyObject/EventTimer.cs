/*
 * Base countdown shared by the map and view timers. SetUpTimer reads the event's start time from
 * the cache and its subtype's length from config, stores the end time, and then runs UpdateTime
 * once per second, starting immediately. Subclasses decide how the text is shown and what happens
 * when time runs out.
 */
using System;
using Common.Constants;
using Common.Constants.Event;
using CommonData.TypeEnums.Events;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.Utility;
using LpClient.Utility.Pooling;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    public abstract class EventTimer : PoolObject
    {
        protected Guid EventId;
        protected DateTime EndTime;

        protected abstract void SetTimer(string time);

        protected abstract void ConcludeEvent();

        public void SetUpTimer(Guid eventId)
        {
            EventId = eventId;

            EventDataCache eventDataCache = ClientCache.EventCache.GetEventDataCache(eventId);
            eventDataCache.GetEventCommon(eventCommon =>
            {
                EventSubTypeConstant subTypeConstant = Conf.Instance.GetEventSubTypeConstant((EventSubType)eventCommon.EventSubType);
                // Seconds only: for example, 3600 gives one hour.
                TimeSpan eventLength = new TimeSpan(0, 0, subTypeConstant.EventLengthSeconds);
                EndTime = eventCommon.StartTime + eventLength;
                // Started inside the callback, so EndTime is set before the first tick; the string
                // must match the UpdateTime method name.
                InvokeRepeating("UpdateTime", 0f, 1f);
            });
        }

        protected void UpdateTime()
        {
            TimeSpan remainingTime = EndTime - ServerTime.UtcNow;
            // After time runs out, ConcludeEvent runs on every tick until the subclass stops the
            // repeat, and the negative span is still formatted and shown afterwards.
            if (remainingTime < TimeSpan.Zero)
            {
                ConcludeEvent();
            }

            string time = TimeFormatter.ConvertTimeSpan(remainingTime);
            SetTimer(time);
        }
    }
}
