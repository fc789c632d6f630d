/*
 * Push message about an alliance station: a name, type and id, plus an integer Value. Value is 0
 * when the caller leaves it out, and every property stays publicly settable.
 */
using CommonData.TypeEnums;
using System;

namespace CommonData.PushMessageModels
{
    public class AllianceStationPushMessage
    {
        public AllianceStationPushMessage(string name, AllianceStationType stationType, Guid stationId, int value = 0)
        {
            Name = name;
            StationType = stationType;
            StationId = stationId;
            Value = value;
        }

        public string Name { get; set; }
        public AllianceStationType StationType { get; set; }
        public Guid StationId { get; set; }
        public int Value { get; set; }
    }
}
