/*
 * Builds a request for one alliance; with a null id the request carries no AllianceId parameter
 * and so no parameters at all.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class GetAllianceRequest : GameNetworkRequest<AllianceCommon>
{
	public GetAllianceRequest(Guid? allianceId, Action<short, AllianceCommon> callBack)
		: base(callBack)
	{
		if (allianceId != null) {
			Parameters.Add((byte)ClientParameterCode.AllianceId, allianceId.Value);
		}
	}

	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.GetAlliance;
		}
	}
}
