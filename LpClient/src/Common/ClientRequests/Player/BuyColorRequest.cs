/*
 * Sends a ColorSet as one byte under the same Color key that ChooseColorRequest uses, but with the
 * BuyColor sub-operation.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData.TypeEnums;

namespace Common.ClientRequests.Player
{
	public class BuyColorRequest : GameNetworkRequest
	{
		public BuyColorRequest(ColorSet color, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte) ParameterCode.Color, (byte) color);
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.BuyColor;
	}
}
