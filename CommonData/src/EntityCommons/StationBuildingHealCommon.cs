/*
 * Serializable heal record that implements IStationBuildingHealData with the same two members: the
 * building's id and the time the heal started.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class StationBuildingHealCommon : ICommon, IStationBuildingHealData
    {
        [ProtoMember(1)]
        public Guid BuildingId { get; set; }

        [ProtoMember(2)]
        public DateTime TimeStarted { get; set; }
    }
}
