using System;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class ActivateAllianceStationRequest : GameNetworkRequest
{
	/// <summary>
	/// The station goes under key 139 and the socket id string under key 162.
	/// </summary>
	public ActivateAllianceStationRequest(Guid stationId, string socketId, Action<short> callBack)
		: base(callBack)
	{
		Parameters.Add(139, stationId);
		Parameters.Add(162, socketId);
	}

	public override MessageSubCode MessageSubCode { 
		get {
			return MessageSubCode.ActivateAllianceStation;
		}
	}
}
