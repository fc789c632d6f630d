/*
 * Sends an App Store receipt string for validation as a Game request with Encrypt forced on; the
 * reply carries only a status code.
 */
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests.InAppPurchase
{
	public class ValidateAppStoreReceiptRequest : GameNetworkRequest
	{
		public ValidateAppStoreReceiptRequest(string receipt, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			Parameters.Add((byte) ParameterCode.Receipt, receipt);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.ValidateAppStoreReceipt;
	}
}
