/*
 * Builds a request to contribute to healing one station building, sending the building id and the
 * station id; only a short callback is passed.
 */
using System;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class ContributeToStationBuildingHealRequest : GameNetworkRequest
{
	public ContributeToStationBuildingHealRequest(Guid buildingId, Guid stationId, Action<short> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.BuildingId, buildingId);
		Parameters.Add((byte)ClientParameterCode.StationId, stationId);
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.ContributeToStationBuildingHeal;
		}
	}
}
