/*
 * Sends the GetFriendBoard sub-operation without parameters; entries arrive as
 * LeaderboardEntryCommon[], or null when the payload has another type.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.Leaderboards
{
	public class GetFriendBoardRequest : GameNetworkRequest<LeaderboardEntryCommon[]>
	{
		public GetFriendBoardRequest(Action<short, LeaderboardEntryCommon[]> callBack) : base(callBack)
		{
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetFriendBoard;
	}
}
