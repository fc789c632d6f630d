/*
 * Sends the GetLocalBoard sub-operation without parameters; the callback receives a
 * LeaderboardDataCommon, or null if the payload has another type.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.Leaderboards
{
	public class GetLocalBoardRequest : GameNetworkRequest<LeaderboardDataCommon>
	{
		public GetLocalBoardRequest(Action<short, LeaderboardDataCommon> callBack) : base(callBack)
		{
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetLocalBoard;
	}
}
