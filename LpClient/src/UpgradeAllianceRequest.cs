/*
 * Builds a parameterless request to upgrade the alliance, passing only a short callback to the
 * base.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class UpgradeAllianceRequest : GameNetworkRequest
{
	public UpgradeAllianceRequest(Action<short> callBack)
		: base(callBack)
	{
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.UpgradeAlliance;
		}
	}
}
