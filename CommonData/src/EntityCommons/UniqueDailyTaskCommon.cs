/*
 * Serializable daily task key: a numeric task type plus a string target id.
 */
using ProtoBuf;
using System;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class UniqueDailyTaskCommon
    {
        [ProtoMember(1)]
        public string TaskTargetId { get; set; }

        [ProtoMember(2)]
        public int TaskType { get; set; }
    }
}
