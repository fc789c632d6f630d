/*
 * Declares no members, so it serializes as an empty protobuf message.
 */
using System;
using ProtoBuf;
namespace CommonData.EntityCommons
{
    [ProtoContract]
    [Serializable]
    public class RaidParticipantCommon
    {
    }
}
