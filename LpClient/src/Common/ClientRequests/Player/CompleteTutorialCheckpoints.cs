/*
 * Sends several tutorial checkpoint ids in one Game request, as a single byte array under the Id
 * key; only a status code returns.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Common.ClientRequests.Player
{
	public class CompleteTutorialCheckpoints : GameNetworkRequest
	{
		public CompleteTutorialCheckpoints(byte[] checkpointIds, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte) ClientParameterCode.Id, checkpointIds);
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.CompleteTutorialCheckpoint;
	}
}
