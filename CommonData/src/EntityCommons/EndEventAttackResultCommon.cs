/*
 * Protobuf message holding two integers, a planet level and an amount of damage, under tags 1 and
 * 2.
 */
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    public class EndEventAttackResultCommon
    {
        [ProtoMember(1)]
        public int PlanetLevel { get; set; }
        
        [ProtoMember(2)]
        public int DamageDone { get; set; }
    }
}
