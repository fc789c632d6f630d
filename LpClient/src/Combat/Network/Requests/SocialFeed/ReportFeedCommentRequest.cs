/*
 * Reports one comment under ReportFeedComment. Unlike the other feed requests, it uses the
 * FeedPostId and FeedCommentId keys instead of TargetId, and it sends both the post Guid and the
 * comment Guid.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;

namespace Combat.Network.Requests.SocialFeed
{
    public class ReportFeedCommentRequest : GameNetworkRequest
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.ReportFeedComment; } }

		public ReportFeedCommentRequest(Guid feedPostId, Guid feedCommentId, Action<short> callBack) 
            : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.FeedPostId, feedPostId);
			Parameters.Add((byte)ParameterCode.FeedCommentId, feedCommentId);
        }
	}
}
