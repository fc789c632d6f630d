/*
 * Sends a Facebook token under the JsonData key as an encrypted Login request for the current
 * account; only a status code comes back.
 */
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Login
{
	public class ConnectCurrentAccountFacebookRequest : LoginNetworkRequest
	{
		public ConnectCurrentAccountFacebookRequest(string facebookToken, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte) ParameterCode.JsonData, facebookToken);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.ConnectCurrentAccountFacebook;
	}
}
