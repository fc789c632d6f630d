/*
 * A gem gift with a message; Ticks is kept as a string, not a number.
 */
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	public class GemGiftCommon
	{
		[ProtoMember(1)]
		public int Gems { get; set; }
		
		[ProtoMember(2)]
		public string Message { get; set; }
		
		[ProtoMember(3)]
		public string Ticks { get; set; }
	}
}
