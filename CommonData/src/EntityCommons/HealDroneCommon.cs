/*
 * A heal drone record exposed through ICommon and IHealDroneData, holding the time it was sent and
 * a player Guid.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;
using Common.EntityCommons;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class HealDroneCommon : ICommon, IHealDroneData
	{
		[ProtoMember(1)]
		public DateTime SentTime { get; set; }

		[ProtoMember(2)]
		public Guid PlayerId { get; set; }
	}
}
