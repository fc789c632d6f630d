/*
 * Sends the GetDailyGlobalBoard sub-operation alone; responseAction receives a
 * LeaderboardDataCommon, or null when the payload is of any other type.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.Leaderboards
{
	public class GetDailyGlobalBoardRequest : GameNetworkRequest<LeaderboardDataCommon>
	{
		public GetDailyGlobalBoardRequest(Action<short, LeaderboardDataCommon> responseAction) : base(responseAction)
		{
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetDailyGlobalBoard;
	}
}
