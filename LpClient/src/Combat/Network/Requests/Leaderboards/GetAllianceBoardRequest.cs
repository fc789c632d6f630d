/*
 * Sends the GetAllianceBoard sub-operation with no other parameters; a payload that is not a
 * LeaderboardDataCommon reaches the callback as null.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.Leaderboards
{
	public class GetAllianceBoardRequest : GameNetworkRequest<LeaderboardDataCommon>
	{
		public GetAllianceBoardRequest(Action<short, LeaderboardDataCommon> callBack) : base(callBack)
		{
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetAllianceBoard;
	}
}
