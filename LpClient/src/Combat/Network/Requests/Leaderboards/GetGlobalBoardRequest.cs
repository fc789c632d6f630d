/*
 * Sends the GetGlobalBoard sub-operation without parameters; the callback receives a
 * LeaderboardDataCommon, or null if the payload has another type.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.Leaderboards
{
	public class GetGlobalBoardRequest : GameNetworkRequest<LeaderboardDataCommon>
	{
		public GetGlobalBoardRequest(Action<short, LeaderboardDataCommon> callBack) : base(callBack)
		{
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetGlobalBoard;
	}
}
