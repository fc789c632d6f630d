/*
 * Encrypted Login request that sends a device id, an auth code and a user id. Its reply uses the
 * ConnectGameCenterResultCommon type, the same type as the Game Center connect request.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Common.ClientRequests.Login
{
	public class ConnectGooglePlayRequest : LoginNetworkRequest<ConnectGameCenterResultCommon>
	{
		public ConnectGooglePlayRequest(string deviceId, string authCode, string userId,
		                                Action<short, ConnectGameCenterResultCommon> callBack, Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			Parameters.Add((byte) ParameterCode.DeviceId, deviceId);
			// The auth code travels under the Token key and the user id under ProductId.
			Parameters.Add((byte) ParameterCode.Token, authCode);
			Parameters.Add((byte) ParameterCode.ProductId, userId);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.ConnectGooglePlay;
	}
}
