/*
 * Fetches a ContributionCommon under GetContribution. The caller's targetId is sent under the
 * general ObjectId key, so the request itself does not say what kind of object the id names.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Common.ClientRequests.Player
{
    public class GetContributionRequest : GameNetworkRequest<ContributionCommon>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetContribution; } }

        public GetContributionRequest(Guid targetId, Action<short, ContributionCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.ObjectId, targetId);
        }
    }
}
