/*
 * Player activity bundle: an array of AttackCommon records and an array of generic activity
 * entries.
 */
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	public class PlayerActivityCommon
	{
		[ProtoMember(1)]
		public AttackCommon[] Attacks { get; set; }
		
		[ProtoMember(2)]
		public PlayerActivityEntry[] Activities { get; set; }
	}
}
