/*
 * Built without a station, so StationCommon must be assigned separately; cost, type and level are
 * fixed at construction.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationRaidStartEvent : StationEvent
    {
        public int StationLevel { get; private set; }
        public AllianceStationType StationType { get; private set; }

        /// <summary>
        /// Settable so that a listener can store the started raid here during the synchronous Fire
        /// call for the sender to read afterward.
        /// </summary>
        public AllianceRaidCommon callBackRaidCommon { get; set; }

        public int AllianceCreditCost { get; private set; }

        public StationRaidStartEvent(int allianceCreditCost, AllianceStationType stationType, int stationLevel)
        {
            AllianceCreditCost = allianceCreditCost;
            StationType = stationType;
            StationLevel = stationLevel;
        }
    }
}
