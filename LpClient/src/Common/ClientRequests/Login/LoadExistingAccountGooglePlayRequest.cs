/*
 * Encrypted Login request for the LoadExistingAccountGooglePlay sub-operation; its reply uses the
 * Game Center result type, LoadExistingAccountGameCenterResultCommon.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Common.ClientRequests.Login
{
	public class LoadExistingAccountGooglePlayRequest : LoginNetworkRequest<LoadExistingAccountGameCenterResultCommon>
	{
		public LoadExistingAccountGooglePlayRequest(string token, string deviceId, string userId,
		                                            Action<short, LoadExistingAccountGameCenterResultCommon> callBack,
		                                            Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			// Same key mapping as ConnectGooglePlayRequest: the token goes under Token, the device
			// id under DeviceId, and the user id under ProductId.
			Parameters.Add((byte) ParameterCode.Token, token);
			Parameters.Add((byte) ParameterCode.DeviceId, deviceId);
			Parameters.Add((byte) ParameterCode.ProductId, userId);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.LoadExistingAccountGooglePlay;
	}
}
