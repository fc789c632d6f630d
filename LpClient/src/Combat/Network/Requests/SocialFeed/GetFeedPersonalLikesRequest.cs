/*
 * Sends GetFeedPersonalLikes with no parameters, so the sub-code alone defines the query. The
 * callback receives a short and a Guid array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.SocialFeed
{
    public class GetFeedPersonalLikesRequest : GameNetworkRequest<Guid[]>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetFeedPersonalLikes; } }

        public GetFeedPersonalLikesRequest(Action<short, Guid[]> callBack) : base(callBack)
        {

        }
    }
}
