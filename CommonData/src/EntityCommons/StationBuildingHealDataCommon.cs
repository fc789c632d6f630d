/*
 * Serializable bundle of one building heal record and its heal drones.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class StationBuildingHealDataCommon
    {
        /// <summary>
        /// AsReference makes protobuf-net keep object identity, so a shared heal instance stays
        /// shared after decoding.
        /// </summary>
        [ProtoMember(1, AsReference = true)]
        public StationBuildingHealCommon StationBuildingHeal { get; set; }

        [ProtoMember(2)]
        public HealDroneCommon[] HealDrones { get; set; }
    }
}
