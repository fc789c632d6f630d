/*
 * Protobuf record of daily reward progress. It stores when a reward was last received, the current
 * day, the planet level of the current batch, separate claim-flag arrays for rewards and chests,
 * and the reward chest.
 */
using System;
using Common.EntityCommons;
using CommonData.TypeEnums;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class DailyRewardCommon : ICommon
    {
        [ProtoMember(1)]
        public DateTime LastReceivedTime { get; set; }

        [ProtoMember(2)]
        public int CurrentDay { get; set; }

        [ProtoMember(3)]
        public int CurrentBatchPlanetLevel { get; set; }

        /// <summary>
        /// Plain bool arrays; their length and index meaning are not fixed by this class.
        /// </summary>
        [ProtoMember(4)]
        public bool[] RewardsClaimed { get; set; }

        [ProtoMember(5)]
        public bool[] ChestsClaimed { get; set; }

        /// <summary>
        /// With AsReference, the chest is written once and restored as a shared instance.
        /// </summary>
        [ProtoMember(6, AsReference = true)]
        public ChestCommon RewardChest { get; set; }
    }
}
