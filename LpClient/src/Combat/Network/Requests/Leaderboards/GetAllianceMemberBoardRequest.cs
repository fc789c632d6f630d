/*
 * Requests the member board of one alliance, sending its Guid under AllianceId; entries arrive as
 * LeaderboardEntryCommon[], or null if the payload has another type.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.Leaderboards
{
	public class GetAllianceMemberBoardRequest : GameNetworkRequest<LeaderboardEntryCommon[]>
	{
		public GetAllianceMemberBoardRequest(Guid allianceId, Action<short, LeaderboardEntryCommon[]> callBack)
			: base(callBack)
		{
			Parameters.Add((byte) ParameterCode.AllianceId, allianceId);
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetAllianceMemberBoard;
	}
}
