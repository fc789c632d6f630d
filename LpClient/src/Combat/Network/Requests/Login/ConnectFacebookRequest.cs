/*
 * Encrypted Login request that sends a Facebook token under JsonData and delivers a bool result; a
 * missing or non-bool payload arrives as false.
 */
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Login
{
	public class ConnectFacebookRequest : LoginNetworkRequest<bool>
	{
		public ConnectFacebookRequest(string facebookToken, Action<short, bool> callBack, Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			Parameters.Add((byte) ParameterCode.JsonData, facebookToken);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.ConnectFacebook;
	}
}
