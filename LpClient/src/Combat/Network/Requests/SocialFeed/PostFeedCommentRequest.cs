/*
 * Posts a comment on a feed post under PostFeedComment. The post id goes under TargetId and the
 * text under Message, and the callback gets only a short.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;

namespace Combat.Network.Requests.SocialFeed
{
    public class PostFeedCommentRequest : GameNetworkRequest
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.PostFeedComment; } }

		public PostFeedCommentRequest(Guid feedPostId, string message, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.TargetId, feedPostId);
			Parameters.Add((byte)ParameterCode.Message, message);
		}
	}
}
