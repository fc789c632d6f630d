/*
 * Protobuf record of a player's core state: Guid, cluster and area placement, galaxy slot, name
 * with numeric suffix, credit, plastic, alloy, exo and gem balances, a color byte, total XP,
 * level, score, alliance Guid, boon level, campaign step and several timestamps. GetResources is
 * its only behavior: it copies the four resource counts into a new ResourceGroupCommon. The other
 * members are plain properties serialized under tags 1 to 21.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;
using Common.EntityCommons;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class PlayerCommon : ICommon, IPlayerData
	{		
		[ProtoMember(1)]
		public Guid Id { get; set; }
		[ProtoMember(2)]
		public Guid ClusterId { get; set; }
		[ProtoMember(3)]
		public int AreaId { get; set; }	
		[ProtoMember(4)]
		public int GalaxySlotNumber { get; set; }
		[ProtoMember(5)]
		public string Name { get; set; }
		[ProtoMember(6)]
		public int NameSuffix { get; set; }
		[ProtoMember(7)]
		public int Credit { get; set; }
		[ProtoMember(8)]
		public int Plastic { get; set; }
		[ProtoMember(9)]
		public int Alloy { get; set; }
		[ProtoMember(10)]
		public int Exo { get; set; }
		[ProtoMember(11)]
		public int Gems { get; set; }
		[ProtoMember(12)]
		public byte Color { get; set; }
		[ProtoMember(13)]
		public int TotalXP { get; set; }
		[ProtoMember(14)]
		public int Level { get; set; }
		[ProtoMember(15)]
		public int Score { get; set; }
		[ProtoMember(16)]
		public Guid AllianceId { get; set; }
		[ProtoMember(17)]
		public int CurrentBoonLevel { get; set; }
		[ProtoMember(18)]
		public DateTime LastBoonUpdateTime { get; set; }
		[ProtoMember(19)]
		public DateTime LastCapturedTime{ get; set; }
		[ProtoMember(20)]
		public DateTime LastRingChangedTime { get; set; }
		[ProtoMember(21)]
		public int CurrentCampaignStep { get; set; }
		
		/// <summary>
		/// Builds a fresh group on every call, so changes to the result do not touch this player,
		/// and Gems is left out. Example: Credit 500, Plastic 20, Alloy 30 and Exo 4 produce a
		/// group with exactly those four values.
		/// </summary>
		public ResourceGroupCommon GetResources(){
			return new ResourceGroupCommon{Credit = this.Credit,Alloy = this.Alloy,Exo = this.Exo,Plastic = this.Plastic};	
		}
	}
}
