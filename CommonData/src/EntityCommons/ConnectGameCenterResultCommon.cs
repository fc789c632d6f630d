/*
 * Protobuf message carrying a single GameCenterResult enum value as the outcome.
 */
using System;
using CommonData.TypeEnums;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ConnectGameCenterResultCommon
    {
        [ProtoMember(1)]
        public GameCenterResult GameCenterResult { get; set; }
    }
}
