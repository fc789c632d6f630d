/*
 * Protobuf implementation of IFeedComment. It holds the comment's own Guid, the Guids of the post
 * and the player it refers to, a post time and the message text.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class FeedCommentCommon : IFeedComment
	{
		[ProtoMember(1)]
		public Guid FeedPostId { get; set; }
		
		[ProtoMember(2)]
		public Guid CommentId { get; set; }
		
		[ProtoMember(3)]
		public Guid PlayerId { get; set; }
		
		[ProtoMember(4)]
		public DateTime PostTime { get; set; }
		
		[ProtoMember(5)]
		public string Message { get; set; }
	}

}
