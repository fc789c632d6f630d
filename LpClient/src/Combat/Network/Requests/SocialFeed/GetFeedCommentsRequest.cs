/*
 * Loads the comments of one feed post under GetFeedComments and returns them as a
 * FeedCommentCommon array through the callback.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.SocialFeed
{
    public class GetFeedCommentsRequest : GameNetworkRequest<FeedCommentCommon[]>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetFeedComments; } }
		
        public GetFeedCommentsRequest(Guid feedPostId, Action<short, FeedCommentCommon[]> callBack) 
            : base(callBack)
		{
			// The post id goes under the general TargetId key, as in the report-post and vote
			// requests.
			Parameters.Add((byte)ParameterCode.TargetId, feedPostId);
		}
	}
}
