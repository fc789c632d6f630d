/*
 * Result record holding only an integer bonus amount under tag 1.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class GatherResourcesResultCommon
    {
        [ProtoMember(1)]
        public int BonusAmount { get; set; }
    }
}
