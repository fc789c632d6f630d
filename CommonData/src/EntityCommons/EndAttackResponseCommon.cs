/*
 * Protobuf message with two boolean flags and an optional PlayerCapturedCommon record under tags 1
 * to 3. By default, protobuf-net does not write a false flag.
 */
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [ProtoContract]
    [System.Serializable]
    public class EndAttackResponseCommon
    {
        [ProtoMember(1)]
        public bool AchivementPointsWon { get; set; }
        
        [ProtoMember(2)]
        public bool AllianceCreditWon { get; set; }
        
        [ProtoMember(3)]
        public PlayerCapturedCommon PlayerCaptured { get; set; }
    }
}
