/*
 * Builds a request that starts a raid against a target alliance, sending the target id under the
 * StationId code, the alliance id and a relic flag; the callback takes one AllianceRaidCommon.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;
using Common.NetworkCodes;

public class StartAllianceRaidRequest : GameNetworkRequest<AllianceRaidCommon>
{
	public StartAllianceRaidRequest(Guid targetId, Guid targetAllianceId, bool isRelic, Action<short, AllianceRaidCommon> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.StationId, targetId);
		Parameters.Add((byte)ClientParameterCode.TargetAllianceId, targetAllianceId);
		Parameters.Add((byte)ClientParameterCode.IsRelic, isRelic);
	}
	
	public override Common.NetworkCodes.MessageSubCode MessageSubCode { 
		get { 
			return Common.NetworkCodes.MessageSubCode.StartAllianceRaid;
		}
	}
}
