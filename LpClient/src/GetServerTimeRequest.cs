/*
 * Sends the GetServerTime sub-operation without parameters; a payload that is not a
 * ServerTimeCommon arrives as null.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData.EntityCommons;

public class GetServerTimeRequest : GameNetworkRequest<ServerTimeCommon>
{
	public GetServerTimeRequest(Action<short, ServerTimeCommon> callBack) : base(callBack)
	{
	}

	public override MessageSubCode MessageSubCode => MessageSubCode.GetServerTime;
}
