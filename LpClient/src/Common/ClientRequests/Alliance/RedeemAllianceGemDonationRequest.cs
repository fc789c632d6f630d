/*
 * Builds a request to redeem one alliance gem donation by its id; the callback gets only a short
 * result code and no reply payload.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Common.ClientRequests.Alliance
{
    public class RedeemAllianceGemDonationRequest : GameNetworkRequest
    {
        public RedeemAllianceGemDonationRequest(Guid donationId, Action<short> callBack)
            : base(callBack)
		{
			// The donation id is sent under key 6, the only parameter.
			Parameters.Add((byte)ClientParameterCode.Id, donationId);
		}
		
		public override MessageSubCode MessageSubCode { 
			get { 
				// Same sub code for every donation id.
				return MessageSubCode.RedeemAllianceGemDonation;
			}
		}
    }
}
