/*
 * Protobuf record of a drone build in progress. It stores the building doing the build, the drone
 * type as an Int32 code, how many drones are being built, and when the build started.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class DroneBuildProcessCommon : IDroneBuildProcess
    {
        [ProtoMember(1)]
        public Guid BuildingId { get; set; }
        [ProtoMember(2)]
        public Int32 Type { get; set; }
        [ProtoMember(3)]
        public Int32 Count { get; set; }
        [ProtoMember(4)]
        public DateTime BuildStarted { get; set; }
    }
}
