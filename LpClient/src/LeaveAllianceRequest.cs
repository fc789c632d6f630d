/*
 * Builds a request to leave the alliance; it carries no parameters and takes only a short
 * callback.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class LeaveAllianceRequest : GameNetworkRequest
{
	public LeaveAllianceRequest(Action<short> callBack)
		: base(callBack)
	{
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.LeaveAlliance;
		}
	}
}
