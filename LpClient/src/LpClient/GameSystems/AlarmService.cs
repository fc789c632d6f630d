/*
 * Schedules callbacks for times on the server clock. Each alarm is an Alarm component added to the
 * service's object and keyed by its Guid. An alarm uses Invoke to fire after the seconds left,
 * runs its callback, then asks the service to remove and destroy it.
 */
using System;
using System.Collections.Generic;
using LpClient.Network;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameSystems
{
    public class AlarmService : SingletonMonoBehaviourSimple<AlarmService>, IAlarmService
    {
        readonly Dictionary<Guid, Alarm> _alarms = new Dictionary<Guid, Alarm>();

        public void ScheduleAlarm(Guid alarmId, DateTime dateTime, Action callBack)
        {
            // Scheduling an id that is already pending is ignored, so the first time and callback
            // are kept.
            if (!_alarms.ContainsKey(alarmId))
            {
                var alarm = gameObject.AddComponent<Alarm>();
                alarm.Init(alarmId, dateTime, callBack);
                _alarms.Add(alarmId, alarm);
            }
        }

        public void RemoveAlarm(Guid alarmId)
        {
            if (_alarms.ContainsKey(alarmId))
            {
                var alarm = _alarms[alarmId];
                _alarms.Remove(alarmId);
                Destroy(alarm);
            }
        }

        public void RemoveAllAlarms()
        {
            foreach (var alarm in _alarms.Values)
            {
                Destroy(alarm);
            }
            _alarms.Clear();
        }
    }

    public class Alarm : MonoBehaviour
    {
        public bool RealTimeFeedback;

        public string AlarmId;
        public float TimeLeft;

        Action _callBack;
        DateTime _dateTime;

        public void Init(Guid alarmId, DateTime dateTime, Action callBack)
        {
            _dateTime = dateTime;
            _callBack = callBack;

            var timeLeft = GetTimeLeft();
            // Example: a target 90 seconds after ServerTime.UtcNow gives Invoke a delay of 90,
            // counted in scaled game time.
            Invoke("Wait", timeLeft);
            AlarmId = alarmId.ToString();
            TimeLeft = timeLeft;
        }

        void Wait()
        {
            _callBack();

            AlarmService.Instance.RemoveAlarm(new Guid(AlarmId));
        }

        float GetTimeLeft()
        {
            return (float)(_dateTime - ServerTime.UtcNow).TotalSeconds;
        }

        /// <summary>
        /// With RealTimeFeedback set, TimeLeft is recomputed every frame; otherwise it keeps the
        /// value from Init.
        /// </summary>
        void Update()
        {
            if (!RealTimeFeedback)
            {
                return;
            }

            TimeLeft = GetTimeLeft();
        }
    }
}
