/*
 * Serializable pairing of a player id with a whole number of seconds.
 */
using ProtoBuf;
using System;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class StationBuildingEditorCommon
    {
        [ProtoMember(1)]
        public Guid PlayerId { get; set; }

        [ProtoMember(2)]
        public int Seconds { get; set; }
    }
}
