/*
 * Serializable battle replay. The battle id, input bytes, initial-state bytes, config URL and
 * version string satisfy IReplayData. The attack type and daily-task bytes are extra fields that
 * the interface does not declare.
 */
using System;
using Common.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ReplayCommon : ICommon, IReplayData
    {
        [ProtoMember(1)]
        public Guid BattleId { get; set; }

        [ProtoMember(2)]
        public byte[] Inputs { get; set; }

        [ProtoMember(3)]
        public string ConfigUrl { get; set; }

        [ProtoMember(4)]
        public byte[] InitialState { get; set; }

        [ProtoMember(5)]
        public string ReplayVersion { get; set; }

        [ProtoMember(6)]
        public int AttackType { get; set; }

        [ProtoMember(7)]
        public byte[] AttackDailyTasksCommon { get; set; }
    }
}
