/*
 * Requests the friend list as FriendCommon[]; a payload of any other type reaches the callback as
 * null.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.Friend
{
	public class GetFriendsRequest : GameNetworkRequest<FriendCommon[]>
	{
		public GetFriendsRequest(Action<short, FriendCommon[]> callBack) : base(callBack)
		{
		}

		public GetFriendsRequest(bool getOnlyInvites, Action<short, FriendCommon[]> callBack) : base(callBack)
		{
			// Only this constructor sends JustInvited, so requests built with the other one carry
			// no such flag.
			Parameters.Add((byte) ParameterCode.JustInvited, getOnlyInvites);
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetFriends;
	}
}
