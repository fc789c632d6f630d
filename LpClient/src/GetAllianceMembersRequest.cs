/*
 * Builds a request for alliance members; the AllianceId parameter is added only when an id is
 * given, so passing null sends no parameters.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class GetAllianceMembersRequest : GameNetworkRequest<AllianceMemberCommon[]>
{
	public GetAllianceMembersRequest(Guid? allianceId, Action<short, AllianceMemberCommon[]> callBack)
		: base(callBack)
	{
		if (allianceId != null) {
			Parameters.Add((byte)ClientParameterCode.AllianceId, allianceId.Value);
		}
	}

	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.GetAllianceMembers;
		}
	}
}
