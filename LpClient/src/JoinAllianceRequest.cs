/*
 * Builds a request to join the alliance with the given id, passing both the short callback and a
 * callback taking an ErrorCode and a byte.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class JoinAllianceRequest : GameNetworkRequest
{
	public JoinAllianceRequest(Guid allianceId, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
		: base(callBack, reverseCallBack)
	{
		Parameters.Add((byte)ClientParameterCode.AllianceId, allianceId);
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.JoinAlliance;
		}
	}
}
