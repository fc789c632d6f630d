/*
 * Sends the chosen ColorSet as one byte under the Color key with the ChooseColor sub-operation;
 * only a status code returns.
 */
using System;
using Common.NetworkCodes;
using CommonData.TypeEnums;

namespace Combat.Network.Requests.Player
{
	public class ChooseColorRequest : GameNetworkRequest
	{
		public ChooseColorRequest(ColorSet color, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte) ParameterCode.Color, (byte) color);
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.ChooseColor;
	}
}
