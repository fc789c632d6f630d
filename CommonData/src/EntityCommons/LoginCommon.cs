/*
 * Login record implementing ILoginData: player Guid, account creation and last login times, a
 * country string, a banned flag and an optional suspension time.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class LoginCommon : ILoginData
	{
		[ProtoMember(1)]
		public Guid PlayerId { get; set; }
		[ProtoMember(2)]
		public DateTime AccountCreated { get; set; }
		[ProtoMember(3)]
		public DateTime LastLogin { get; set; }
		[ProtoMember(4)]
		public string Country { get; set; }
		[ProtoMember(5)]
		public bool IsBanned { get; set; }
		/// <summary>
		/// Nullable DateTime: when it is null, protobuf-net omits tag 6 entirely, and reading the
		/// message back gives null.
		/// </summary>
		[ProtoMember(6)]
		public DateTime? SuspendedUntil { get; set; }
	}

}
