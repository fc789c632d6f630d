/*
 * Builds a request for station building health states from the attacker's side, sending the target
 * station id and the raid id; the callback takes a BuildingHealthStateCommon array.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class GetBuildingDamagesAttackerRequest : GameNetworkRequest<BuildingHealthStateCommon[]>
{
	public GetBuildingDamagesAttackerRequest(Guid targetStationId, Guid raidId, Action<short, BuildingHealthStateCommon[]> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.StationId, targetStationId);
		Parameters.Add((byte)ClientParameterCode.RaidId, raidId);
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.GetStationBuildingDamagesAttacker;
		}
	}
}
