/*
 * Fetches the relics of an alliance under GetRelics. The alliance id goes under TargetAllianceId,
 * and the callback receives a short plus a RelicCommon array.
 */
using Combat.Network.Requests;
using CommonData.EntityCommons;
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Relic
{
	public class GetRelicsRequest : GameNetworkRequest<RelicCommon[]>
	{
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetRelics; } }
		
        public GetRelicsRequest(Guid allianceId, Action<short, RelicCommon[]> callBack)
            : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.TargetAllianceId, allianceId);
		}
	}
}
