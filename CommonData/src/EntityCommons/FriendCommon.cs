/*
 * Friend entry implementing ICommon. It holds the friend's player Guid, a display name and a
 * single status byte, so the status can range from 0 to 255.
 */
using System;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using ProtoBuf;
using Common.EntityCommons;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class FriendCommon: ICommon
	{
		
		[ProtoMember(1)]
		public Guid FriendPlayerId { get; set; }
		
		[ProtoMember(2)]
		public string FriendName { get; set; }

		[ProtoMember(3)]
		public byte Status { get; set; }

	}
}
