/*
 * Builds a request to move to a galaxy slot, sending the galaxy object id and the slot number as a
 * short.
 */
using System;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class MoveInAllianceRequest : GameNetworkRequest
{
	public MoveInAllianceRequest(Guid galaxyObjectId, short galaxySlotNumber, Action<short> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.GalaxyObjectId, galaxyObjectId);
		Parameters.Add((byte)ClientParameterCode.GalaxySlotNumber, galaxySlotNumber);
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.MoveInAlliance;
		}
	}
}
