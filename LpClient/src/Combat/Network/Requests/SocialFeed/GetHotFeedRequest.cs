/*
 * Fetches the hot feed as a FeedPostCommon array under GetHotFeed, with or without a starting
 * rank.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.SocialFeed
{
    public class GetHotFeedRequest : GameNetworkRequest<FeedPostCommon[]>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetHotFeed; } }
		
        public GetHotFeedRequest(Action<short, FeedPostCommon[]> callBack) 
            : base(callBack)
        { }
        
        /// <summary>
        /// The rank is sent as an int under RankId; the parameterless overload sends no rank key.
        /// </summary>
        public GetHotFeedRequest(int fromRank, Action<short, FeedPostCommon[]> callBack) 
            : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.RankId, fromRank);
		}
	}
}
