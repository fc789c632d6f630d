/*
 * Builds a request to start an attack within a raid, sending the raid id, the target station id
 * and the target alliance id; the callback's second argument is an AllianceAttackStartCommon.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Combat.Network.Requests.AllianceRaid
{
    public class StartRaidAttackRequest : GameNetworkRequest<AllianceAttackStartCommon>
    {
        public StartRaidAttackRequest(Guid raidId, Guid targetStationId, Guid targetAllianceId, Action<short, AllianceAttackStartCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ClientParameterCode.RaidId, raidId);
            // The target station goes under the generic StationId code.
            Parameters.Add((byte)ClientParameterCode.StationId, targetStationId);
            Parameters.Add((byte)ClientParameterCode.TargetAllianceId, targetAllianceId);
        }

        public override MessageSubCode MessageSubCode
        {
            get
            {
                return MessageSubCode.StartRaidAttack;
            }
        }
    }
}
