using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

/// <summary>
/// The name, both area ids and the gem amount travel under their own keys; failures reach
/// reverseCallBack with an ErrorCode and a byte.
/// </summary>
public class CreateAllianceRequest : GameNetworkRequest
{
	public CreateAllianceRequest(string name, byte areaId, Guid targetAreaId, int gems, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
		: base(callBack, reverseCallBack)
	{
		Parameters.Add(100, name);
		Parameters.Add(130, areaId);
		Parameters.Add(141, targetAreaId);
		Parameters.Add(221, gems);
	}

	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.CreateAlliance;
		}
	}
}
