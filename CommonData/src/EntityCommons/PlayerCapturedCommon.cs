/*
 * Capture record implementing ICapturedData and IPlayerCapturedData. It holds two player Guids, a
 * battle Guid, a capture time, and an integer loot amount paired with an integer loot type.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class PlayerCapturedCommon : ICapturedData, IPlayerCapturedData
	{
		[ProtoMember(1)]
		public Guid PlayerId { get; set; }
		
		[ProtoMember(2)]
		public Guid BattleId { get; set; }
		
		[ProtoMember(3)]
		public Guid CapturedPlayerId { get; set; }
		
		[ProtoMember(4)]
		public DateTime CaptureTime { get; set; }
		
		[ProtoMember(5)]
		public int CaptureLoot { get; set; }
		
		[ProtoMember(6)]
		public int CaptureLootType { get; set; }
	}
}
