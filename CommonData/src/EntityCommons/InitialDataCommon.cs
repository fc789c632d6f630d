/*
 * Aggregate protobuf message that bundles many records into one payload. It holds a player record,
 * buildings, drone build processes, units and unit upgrades, a daily reward, friends, player
 * activity, tutorial checkpoint bytes, a session number, alliance data with stations, members,
 * boosts and gem donation redeems, clusters, participated events, capture data, achievements, gem
 * gifts and relics. Each member is either a single Common record or an array of them, so
 * deserializing this one message rebuilds the whole set at once.
 */
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [ProtoContract]
    public class InitialDataCommon {

        [ProtoMember(1)]
        public PlayerCommon Player { get; set; }
        
        [ProtoMember(2)]
        public BuildingCommon[] Buildings { get; set; }
        
        [ProtoMember(3)]
        public DroneBuildProcessCommon[] DroneBuildProcesses { get; set; }
        
        [ProtoMember(4)]
        public UnitCommon[] Units { get; set; }
        
        [ProtoMember(5)]
		public UnitUpgradeCommon[] UnitUpgrades { get; set; }
        
        [ProtoMember(6)]
        public DailyRewardCommon DailyReward { get; set; }
        
        [ProtoMember(7)]
        public FriendCommon[] Friends { get; set; }

		[ProtoMember(8)]
		public PlayerActivityCommon PlayerActivity { get; set; }
        
        /// <summary>
        /// Raw byte sequence sent as one length-prefixed protobuf field rather than as repeated
        /// values.
        /// </summary>
        [ProtoMember(9)]
        public byte[] TutorialCheckpoints { get; set; }
        
        [ProtoMember(10)]
        public int SessionNumber { get; set; }

		[ProtoMember(11)]
		public AllianceCommon Alliance { get; set; }
        
        [ProtoMember(12)]
        public AllianceStationCommon[] Stations { get; set; }
        
        [ProtoMember(13)]
        public AllianceMemberCommon[] Members { get; set; }
        
        [ProtoMember(14)]
        public PersonalAllianceBoostCommon[] Boosts { get; set; }
        
        [ProtoMember(15)]
        public AllianceGemDonationRedeemCommon[] AllianceGemDonationRedeems { get; set; }
        
        [ProtoMember(16)]
        public ClusterCommon[] Clusters { get; set; }
        
        [ProtoMember(17)]
        public EventDataCommon[] ParticipatedEvents { get; set; }
        
        /// <summary>
        /// Tag 18 is not assigned in this contract. Tags must stay unique and keep their meaning,
        /// or previously written payloads will be read into the wrong members.
        /// </summary>
        [ProtoMember(19)]
        public CapturedDataCommon Captured { get; set; }
        
        [ProtoMember(20)]
        public AchievementCommon[] Achievements { get; set; }
        
        [ProtoMember(21)]
        public GemGiftCommon[] GemGifts { get; set; }
        
        [ProtoMember(22)]
        public RelicCommon[] Relics { get; set; }
	}
}
