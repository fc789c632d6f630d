/*
 * Builds a parameterless request for raid loot ship rewards; the base request is typed as a
 * RaidLootCommon array, which is the callback's second argument.
 */
using System;

using CommonData.TypeEnums;
using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Combat.Network.Requests.AllianceRaid
{
    public class GetRaidLootShipRewardsRequest : GameNetworkRequest<RaidLootCommon[]>
    {
        public GetRaidLootShipRewardsRequest(Action<short, RaidLootCommon[]> callBack)
            : base(callBack) {
        }

        public override MessageSubCode MessageSubCode {
            get {
                return MessageSubCode.GetRaidLootShipRewards;
            }
        }

    }
}
