/*
 * Requests the fresh feed under GetFreshFeed, returned as a FeedPostCommon array. One overload
 * sends a post timestamp; the other sends no parameters at all.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;
using CommonData.EntityCommons;
using Common;

namespace Combat.Network.Requests.SocialFeed
{
    public class GetFreshFeedRequest : GameNetworkRequest<FeedPostCommon[]>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetFreshFeed; } }

        public GetFreshFeedRequest(DateTime latestFetchedPostTimestamp, Action<short, FeedPostCommon[]> callBack)
            : base(callBack)
        {
            // DateTimeHelpers.GetTicksFromMaxValue converts the timestamp, and that result, not
            // the DateTime itself, is sent under LatestFetchedPostTimestamp.
            var previousFetchTotalTicks = DateTimeHelpers.GetTicksFromMaxValue(latestFetchedPostTimestamp);
            Parameters.Add((byte)ParameterCode.LatestFetchedPostTimestamp, previousFetchTotalTicks);
        }

        /// <summary>
        /// This overload adds no timestamp key.
        /// </summary>
        public GetFreshFeedRequest(Action<short, FeedPostCommon[]> callBack)
            : base(callBack)
        {
        }
    }
}
