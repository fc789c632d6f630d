using System;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class ContributeToStationRepairRequest : GameNetworkRequest
{
	/// <summary>
	/// Credits go under key 9 and gems under key 221, the same gem key CreateAllianceRequest uses.
	/// </summary>
	public ContributeToStationRepairRequest(Guid stationId, int creditAmount, int gems, string socketId, Action<short> callBack)
		: base(callBack)
	{
		Parameters.Add(139, stationId);
		Parameters.Add(9, creditAmount);
		Parameters.Add(221, gems);
		Parameters.Add(162, socketId);
	}

	public override MessageSubCode MessageSubCode { 
		get {
			return MessageSubCode.ContributeToAllianceStationRepair;
		}
	}
}
