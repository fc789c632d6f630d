/*
 * Votes on a feed post under VoteFeedPost, with the post Guid under TargetId.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;

namespace Combat.Network.Requests.SocialFeed
{
    public class VoteFeedPostRequest : GameNetworkRequest
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.VoteFeedPost; } }

		public VoteFeedPostRequest(Guid feedPostId, bool like, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.TargetId, feedPostId);
			// The like flag is sent as a bool under VoteType.
			Parameters.Add((byte)ParameterCode.VoteType, like);
		}
	}
}
