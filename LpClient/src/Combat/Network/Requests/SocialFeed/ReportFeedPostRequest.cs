/*
 * Reports a feed post under ReportFeedPost, sending only its Guid under TargetId; the callback
 * receives a short.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;

namespace Combat.Network.Requests.SocialFeed
{
    public class ReportFeedPostRequest : GameNetworkRequest
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.ReportFeedPost; } }

		public ReportFeedPostRequest(Guid feedPostId, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.TargetId, feedPostId);
		}
	}
}
