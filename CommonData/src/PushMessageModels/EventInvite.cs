/*
 * Push message inviting a player to an event at a cluster and area. The player name and start time
 * are kept in private fields through private write-only setters. Event subtype, id, cluster and
 * area can be read but not set from outside.
 */
using CommonData.TypeEnums.Events;
using System;

namespace CommonData.PushMessageModels
{
    public class EventInvite
    {
        private string _playerName;
        private string _startTimeTicks;

        public EventInvite(string playerName, EventSubType eventSubType, Guid eventId, Guid clusterId, int areaId,
                           DateTime startTime)
        {
            PlayerName = playerName;
            EventSubType = eventSubType;
            EventId = eventId;
            ClusterId = clusterId;
            AreaId = areaId;
            // Stores the start time as its tick count in text, so a DateTime with 1234 ticks
            // becomes "1234"; the DateTime Kind is not kept.
            StartTimeTicks = startTime.Ticks.ToString();
        }

        private string PlayerName
        {
            set
            {
                _playerName = value;
            }
        }

        public EventSubType EventSubType { get; private set; }
        public Guid EventId { get; private set; }
        public Guid ClusterId { get; private set; }
        public int AreaId { get; private set; }
        private string StartTimeTicks
        {
            set
            {
                _startTimeTicks = value;
            }
        }
    }
}
