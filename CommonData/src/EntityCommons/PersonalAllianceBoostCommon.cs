/*
 * Per-player boost record implementing ICommon and IPersonalAllianceBoostData. It holds a station
 * Guid and integer station level, a boost type byte, the last time the boost was used and the time
 * the next boost is ready.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;
using Common.EntityCommons;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class PersonalAllianceBoostCommon: ICommon,IPersonalAllianceBoostData
	{
		[ProtoMember(1)]
		public Guid StationId { get; set; }
		
		[ProtoMember(2)]
		public DateTime LastUsedTime { get; set; }
		
		[ProtoMember(3)]
		public DateTime NextBoostReady { get; set; }
		
		[ProtoMember(4)]
		public int StationLevel { get; set; }
		
		[ProtoMember(5)]
		public byte Type { get; set; }
	}
}
