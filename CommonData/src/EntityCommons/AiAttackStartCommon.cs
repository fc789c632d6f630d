/*
 * Attack-start variant that adds a layout id string. The base contract writes it under subtype tag
 * 50, so its member 1 does not clash with the base's member 1.
 */
using System;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AiAttackStartCommon : AttackStartCommon
    {
        [ProtoMember(1)]
        public String LayoutId { get; set; }
    }
}
