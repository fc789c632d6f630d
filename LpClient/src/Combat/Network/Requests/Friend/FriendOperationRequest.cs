/*
 * Sends a Game-operation request to apply a friend operation to one target player, identified by
 * Guid; the callback receives only a status code, and the optional reverse callback receives an
 * ErrorCode with a sub-code.
 */
using System;
using Common.NetworkCodes;
using CommonData.TypeEnums;

namespace Combat.Network.Requests.Friend
{
	public class FriendOperationRequest : GameNetworkRequest
	{
		public FriendOperationRequest(Guid targetPlayerId, FriendOperationType operationType, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack) : base(callBack, reverseCallBack)
		{
			Parameters.Add((byte)ParameterCode.PlayerId, targetPlayerId);
			// The enum goes over the wire as a single byte under the Type key.
			Parameters.Add((byte)ClientParameterCode.Type, (byte)operationType);
		}

		public override MessageSubCode MessageSubCode
		{
			get { return MessageSubCode.FriendOperation; }
		}
	}
}
