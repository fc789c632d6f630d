/*
 * Sells one relic, identified by its id, under SellRelic; RelicId is the only parameter.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Relic
{
    public class SellRelicRequest : GameNetworkRequest
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.SellRelic; } }

        /// <summary>
        /// Unlike most requests here, it also hands the base a reverse callback that takes an
        /// ErrorCode and a byte.
        /// </summary>
        public SellRelicRequest(Guid relicId, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
            : base(callBack, reverseCallBack)
		{
			Parameters.Add((byte)ParameterCode.RelicId, relicId);
		}
	}
}
