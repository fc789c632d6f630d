/*
 * Builds a parameterless request for redeemed alliance gem donations; the base request is typed as
 * an AllianceGemDonationRedeemCommon array, which matches the callback's second argument.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Common.ClientRequests.Alliance
{
    public class GetRedeemedAllianceGemDonations : GameNetworkRequest<AllianceGemDonationRedeemCommon[]>
    {
        public GetRedeemedAllianceGemDonations(Action<short, AllianceGemDonationRedeemCommon[]> callBack)
            : base(callBack) {
        }

        public override MessageSubCode MessageSubCode {
            get {
                return MessageSubCode.GetRedeemedAllianceGemDonations;
            }
        }
    }
}
