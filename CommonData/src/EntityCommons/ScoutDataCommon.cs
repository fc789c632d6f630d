/*
 * Serializable scouting results, held as IdTargetScoutCommon and BotsScoutCommon arrays.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ScoutDataCommon
    {
        [ProtoMember(1)]
        public IdTargetScoutCommon[] IdTargetScouts { get; set; }

        [ProtoMember(2)]
        public BotsScoutCommon[] BotsScouts { get; set; }
    }
}
