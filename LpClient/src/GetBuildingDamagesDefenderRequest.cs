/*
 * Builds the defender-side request for station building health states, sending only the station
 * id; unlike the attacker-side request, it includes no raid id.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class GetBuildingDamagesDefenderRequest : GameNetworkRequest<BuildingHealthStateCommon[]>
{
	public GetBuildingDamagesDefenderRequest(Guid targetStationId, Action<short, BuildingHealthStateCommon[]> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.StationId, targetStationId);
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.GetStationBuildingDamagesDefender;
		}
	}
}
