/*
 * Activity entry: a type byte and an opaque content byte array.
 */
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	public class PlayerActivityEntry
	{
		[ProtoMember(1)]
		public byte Type { get; set; }
		
		[ProtoMember(2)]
		public byte[] Content { get; set; }
	}
}
