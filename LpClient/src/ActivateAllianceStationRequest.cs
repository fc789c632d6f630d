/*
 * Builds a request to activate an alliance station, sending the station id and socket id under
 * their byte parameter codes, with a callback taking a short.
 */
using System;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class ActivateAllianceStationRequest : GameNetworkRequest
{
	public ActivateAllianceStationRequest(Guid stationId, string socketId, Action<short> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.StationId, stationId);
		Parameters.Add((byte)ClientParameterCode.SocketId, socketId);
	}

	public override MessageSubCode MessageSubCode { 
		get {
			return MessageSubCode.ActivateAllianceStation;
		}
	}
}
