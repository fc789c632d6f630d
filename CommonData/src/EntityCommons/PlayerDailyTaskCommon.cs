/*
 * Daily task record implementing ICommon and IPlayerDailyTaskData. It holds a date kept as a
 * string, an integer task type, a completion count and time, and an integer reward category.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;
using Common.EntityCommons;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class PlayerDailyTaskCommon : ICommon, IPlayerDailyTaskData
    {
		[ProtoMember(1)]
		public string Date { get; set; }
		
		[ProtoMember(2)]
		public int TaskType { get; set; }
		
		[ProtoMember(3)]
		public int CompletionCount { get; set; }
		
		[ProtoMember(4)]
		public DateTime CompletionTime { get; set; }
		
		[ProtoMember(5)]
		public int RewardCategory { get; set; }
	}
}
