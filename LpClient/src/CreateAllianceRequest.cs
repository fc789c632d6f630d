/*
 * Builds a request to create an alliance with a name, an area, a target area and a gem amount,
 * passing both the short callback and an ErrorCode-and-byte callback.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class CreateAllianceRequest : GameNetworkRequest
{
	public CreateAllianceRequest(string name, byte areaId, Guid targetAreaId, int gems, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
		: base(callBack, reverseCallBack)
	{
		Parameters.Add((byte)ClientParameterCode.Name, name);
		Parameters.Add((byte)ClientParameterCode.AreaId, areaId);
		// targetAreaId is sent under TargetClusterId.
		Parameters.Add((byte)ClientParameterCode.TargetClusterId, targetAreaId);
		Parameters.Add((byte)ClientParameterCode.Gems, gems);
	}

	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.CreateAlliance;
		}
	}
}
