/*
 * Schedules callbacks under alarm Guids at given times, and removes them one at a time or all at
 * once.
 */
using System;

namespace LpClient.GameSystems
{
	public interface IAlarmService
	{
		void RemoveAlarm(Guid alarmId);
		void RemoveAllAlarms();
		void ScheduleAlarm(Guid alarmId, DateTime dateTime, Action callBack);
	}
}
