/*
 * Builds a request to start healing a station building, sending the building id and the station
 * id; it passes an ErrorCode-and-byte callback besides the short one.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class StartStationBuildingHealRequest : GameNetworkRequest
{
	public StartStationBuildingHealRequest(Guid buildingId, Guid stationId, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
		: base(callBack, reverseCallBack)
	{
		Parameters.Add((byte)ClientParameterCode.BuildingId, buildingId);
		Parameters.Add((byte)ClientParameterCode.StationId, stationId);
	}

	public override MessageSubCode MessageSubCode { 
		get {
			return MessageSubCode.StartStationBuildingHeal;
		}
	}
}
