/*
 * Builds a request for the raids in which the given alliance attacks, sending its id; the callback
 * takes an AllianceRaidCommon array.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class GetRaidsAttackerRequest : GameNetworkRequest<AllianceRaidCommon[]>
{
	public GetRaidsAttackerRequest(Guid allianceId, Action<short, AllianceRaidCommon[]> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.AllianceId, allianceId);
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.GetRaidsAttacker;
		}
	}
}
