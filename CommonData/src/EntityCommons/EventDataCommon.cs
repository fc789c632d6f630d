/*
 * Protobuf record of event data: damage, start and end times, a galaxy position, EventType and
 * EventSubType enums, event and instance Guids, a content key, and flags for instance won and
 * done.
 */
using System;
using CommonData.TypeEnums.Events;
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class EventDataCommon
	{	
		[ProtoMember(1)]
		public int Damage { get; set; }
		
		[ProtoMember(2)]
		public DateTime StartTime { get; set; }
		
		/// <summary>
		/// AsReference makes protobuf-net track object identity. A GalaxyPositionData shared by
		/// several records in one graph is written once and restored as a single shared instance.
		/// </summary>
		[ProtoMember(3,AsReference =true)]
		public GalaxyPositionData GalaxyPositionData { get; set; }
		
		[ProtoMember(4)]
		public EventType EventType { get; set; }
		
		[ProtoMember(5)]
		public Guid EventId { get; set; }
		
		[ProtoMember(6)]
		public Guid InstanceId { get; set; }
		
		[ProtoMember(7)]
		public bool IsInstanceWon { get; set; }
		
		[ProtoMember(8)]
		public bool IsDone { get; set; }
		
		[ProtoMember(9)]
		public string ContentId { get; set; }
		
		[ProtoMember(10)]
		public DateTime EndTime { get; set; }
		
		[ProtoMember(11)]
		public EventSubType EventSubType { get; set; }
	}
}
