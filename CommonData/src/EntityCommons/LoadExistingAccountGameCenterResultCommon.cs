/*
 * Result record carrying a single DateTime for account creation, under tag 1.
 */
using System;
using CommonData.EntityCommons;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class LoadExistingAccountGameCenterResultCommon
    {
        [ProtoMember(1)]
        public DateTime AccountCreateTime { get; set; }
    }
}
