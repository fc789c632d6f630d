/*
 * Sends a nickname under the Nickname key as a Game request that returns only a status code.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

public class CreatePlayerRequest : GameNetworkRequest
{
	public CreatePlayerRequest(string name, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack) : base(callBack, reverseCallBack)
	{
		Parameters.Add((byte)ParameterCode.Nickname, name);
	}

	public override MessageSubCode MessageSubCode => MessageSubCode.CreatePlayer;

	/// <summary>
	/// The return code handed to the callback.
	/// </summary>
	public enum Result : short
	{
		/// <summary>
		/// Lets callers compare the short status code with ErrorCode.Ok without casting.
		/// </summary>
		Success = (short)ErrorCode.Ok
	}
}
