/*
 * Mirrors GetHotFeedRequest but uses the GetTrendFeed sub-code: it takes an optional int rank
 * under RankId and gets a FeedPostCommon array back.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.SocialFeed
{
    public class GetTrendingFeedRequest : GameNetworkRequest<FeedPostCommon[]>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetTrendFeed; } }
		
        public GetTrendingFeedRequest(Action<short, FeedPostCommon[]> callBack) 
            : base(callBack)
        { }
        
        /// <summary>
        /// Only this overload adds RankId; the other leaves Parameters empty.
        /// </summary>
        public GetTrendingFeedRequest(int fromRank, Action<short, FeedPostCommon[]> callBack) 
            : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.RankId, fromRank);
		}
	}
}
