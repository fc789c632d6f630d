/*
 * Builds a request to contribute credits and gems toward repairing an alliance station, and also
 * sends the socket id.
 */
using System;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class ContributeToStationRepairRequest : GameNetworkRequest
{
	public ContributeToStationRepairRequest(Guid stationId, int creditAmount, int gems, string socketId, Action<short> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.StationId, stationId);
		// The credit amount goes under the Resources code, not a credits code.
		Parameters.Add((byte)ClientParameterCode.Resources, creditAmount);
		Parameters.Add((byte)ClientParameterCode.Gems, gems);
		Parameters.Add((byte)ClientParameterCode.SocketId, socketId);
	}

	public override MessageSubCode MessageSubCode { 
		get {
			return MessageSubCode.ContributeToAllianceStationRepair;
		}
	}
}
