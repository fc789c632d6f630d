/*
 * Sends the ActivateRelic sub-code with a relic id and a socket id, and the callback gets only a
 * short.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Relic
{
	public class ActivateRelicRequest : GameNetworkRequest
	{
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.ActivateRelic; } }

		public ActivateRelicRequest(Guid relicId, string socketId, Action<short> callBack)
            : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.RelicId, relicId);
			// The socket id is sent as a string, unlike the relic id, which is a Guid.
			Parameters.Add((byte)ParameterCode.SocketId, socketId);
		}
	}
}
