/*
 * Sends a Facebook token under JsonData and a device id under DeviceId in one encrypted Login
 * request to load an existing account; only a status code is returned.
 */
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Login
{
	public class LoadExistingAccountFacebookRequest : LoginNetworkRequest
	{
		public LoadExistingAccountFacebookRequest(string facebookToken, string deviceId, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte) ParameterCode.JsonData, facebookToken);
			Parameters.Add((byte) ParameterCode.DeviceId, deviceId);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.LoadExistingAccountFacebook;
	}
}
