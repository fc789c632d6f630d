/*
 * Builds a request for the latest alliance attack in a given raid, sending only the raid id under
 * the RaidId code; the callback's second argument is a single RaidAttackCommon.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Combat.Network.Requests.AllianceRaid
{
    public class GetLatestAllianceAttack : GameNetworkRequest<RaidAttackCommon>
    {
        public GetLatestAllianceAttack(Guid raidId, Action<short, RaidAttackCommon> callBack)
            :base(callBack)
        {
            Parameters.Add((byte)ClientParameterCode.RaidId, raidId);
        }

        public override MessageSubCode MessageSubCode
        {
            get
            {
                return MessageSubCode.GetLatestAllianceAttack;
            }
        }
    }
}
