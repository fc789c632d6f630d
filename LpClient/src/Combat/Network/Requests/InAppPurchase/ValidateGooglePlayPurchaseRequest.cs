/*
 * Sends a Google Play product id and purchase token for validation as an encrypted Game request.
 * The callback gets a status code, and the reverse callback, if one is given, gets an ErrorCode
 * and a sub-code.
 */
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests.InAppPurchase
{
	public class ValidateGooglePlayPurchaseRequest : GameNetworkRequest
	{
		public ValidateGooglePlayPurchaseRequest(string productId, string token, Action<short> callBack,
		                                         Action<ErrorCode, byte> reverseCallBack) : base(callBack, reverseCallBack)
		{
			Parameters.Add((byte) ParameterCode.ProductId, productId);
			Parameters.Add((byte) ParameterCode.Token, token);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.ValidateGooglePlayPurchase;
	}
}
