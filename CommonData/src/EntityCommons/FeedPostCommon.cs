/*
 * Protobuf implementation of IFeedPost. It holds the post's Guid and timestamp, author id and
 * name, text, cluster and alliance Guids, an optional screenshot link, thumbnail bytes, a replay
 * Guid, a like count and two ranking scores.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class FeedPostCommon : IFeedPost
	{
		[ProtoMember(1)]
		public Guid FeedPostId { get; set; }

		[ProtoMember(2)]
		public DateTime PostTimestamp { get; set; }		

		[ProtoMember(3)]
		public Guid PlayerId { get; set; }		
				
		[ProtoMember(4)]
		public string PlayerName{ get; set; }		

		[ProtoMember(5)]
		public string Text { get; set; }
		
		[ProtoMember(6)]
		public Guid ClusterId { get; set; }

		[ProtoMember(7)]
		public Guid AllianceId { get; set; }

		[ProtoMember(8)]
		public string ScreenshotUrl { get; set; }
		
		/// <summary>
		/// Raw image bytes carried inline as one length-prefixed protobuf field, unlike
		/// ScreenshotUrl, which holds only a string.
		/// </summary>
		[ProtoMember(9)]
		public byte[] Thumbnail { get; set; }
		
		[ProtoMember(10)]
		public Guid ReplayId { get; set; }

		[ProtoMember(11)]
		public int LikeCount { get; set; }
		
		/// <summary>
		/// HotScore and TrendingScore are doubles carried as they are; nothing in this class
		/// computes them.
		/// </summary>
		[ProtoMember(12)]
		public double HotScore { get; set; }
		
		[ProtoMember(13)]
		public double TrendingScore { get; set; }
	}
}
