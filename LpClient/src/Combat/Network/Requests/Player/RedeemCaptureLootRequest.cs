/*
 * Redeems capture loot for a day and a loot ship type under RedeemCaptureLoot, and the callback
 * gets only a short.
 */
using System;
using Combat.Network.Requests;
using CommonData.TypeEnums;
using Common.Logic;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Player
{
	public class RedeemCaptureLootRequest : GameNetworkRequest
	{
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.RedeemCaptureLoot; } }

		public RedeemCaptureLootRequest(DateTime redeemTime, LootShipType lootShipType, Action<short> callBack)
            : base(callBack)
		{
			// DateTimeToStringConverter turns the DateTime into a string, which is sent under the
			// GameDay key instead of the DateTime itself.
			Parameters.Add((byte)ParameterCode.GameDay, DateTimeToStringConverter.GetString(redeemTime));
			// The cast to byte sends the loot ship type as its numeric value.
			Parameters.Add((byte)ParameterCode.LootShipType, (byte)lootShipType);

		}
	}
}
