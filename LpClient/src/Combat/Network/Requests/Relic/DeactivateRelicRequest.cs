/*
 * Sends DeactivateRelic with the same two keys, RelicId and SocketId, that ActivateRelicRequest
 * uses. Only the sub-code differs, and the callback gets a short.
 */
using Combat.Network.Requests;
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Relic
{
	public class DeactivateRelicRequest : GameNetworkRequest
	{
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.DeactivateRelic; } }

		public DeactivateRelicRequest(Guid relicId, string socketId, Action<short> callBack) 
            : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.RelicId, relicId);
			Parameters.Add((byte)ParameterCode.SocketId, socketId);
		}
	}
}
