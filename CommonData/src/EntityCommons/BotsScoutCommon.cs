/*
 * Protobuf record of a bot scout: the scouted galaxy position and when the scout happened.
 */
using System;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class BotsScoutCommon
    {
        /// <summary>
        /// With AsReference, a shared position object is written once and restored as a single
        /// instance.
        /// </summary>
        [ProtoMember(1,AsReference = true)]
        public GalaxyPositionData GalaxyPositionData { get; set; }
        
        [ProtoMember(2)]
        public DateTime ScoutTime { get; set; }
    }
}
