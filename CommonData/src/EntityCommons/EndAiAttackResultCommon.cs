/*
 * Protobuf contract with two optional parts under tags 1 and 2: a chest record and a record of
 * captured bots.
 */
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [System.Serializable]
    public class EndAiAttackResultCommon
    {
        [ProtoMember(1)]
        public ChestCommon OverseerChest { get; set; }
        [ProtoMember(2)]
        public BotsCapturedCommon BotsCaptured { get; set; }
    }
}
