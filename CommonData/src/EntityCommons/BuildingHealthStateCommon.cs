using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    /// <summary>
    /// Remaining health for one building, keyed by Id.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class BuildingHealthStateCommon
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }
        [ProtoMember(2)]
        public int Health { get; set; }
        /// <summary>
        /// For database conversion, sending deleted buildings to clients, etc.
        /// </summary>
        [ProtoMember(3)]
        public bool IsDestroyed { get; set; }
    }
}
