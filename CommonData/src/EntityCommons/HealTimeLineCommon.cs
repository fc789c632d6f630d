/*
 * Maps DateTime keys to integers. protobuf-net writes the dictionary as repeated key/value pairs,
 * and each key can appear only once.
 */
using System;
using System.Collections.Generic;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class HealTimeLineCommon : ICommon
	{
		[ProtoMember(1)]
		public Dictionary<DateTime, int> TimeLine { get; set; }
	}
}
