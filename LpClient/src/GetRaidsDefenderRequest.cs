/*
 * Builds a request for raids with the given alliance on the defending side; it sends the same
 * AllianceId parameter as the attacker variant.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class GetRaidsDefenderRequest : GameNetworkRequest<AllianceRaidCommon[]>
{
	public GetRaidsDefenderRequest(Guid allianceId, Action<short, AllianceRaidCommon[]> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.AllianceId, allianceId);
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.GetRaidsDefender;
		}
	}
}
