/*
 * Redeems the daily reward. No parameters are added, the RedeemDailyReward subcode names the
 * action, and the untyped base gives the callback only a short.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.DailyReward
{
    public class RedeemDailyRewardRequest : GameNetworkRequest
    {
        public RedeemDailyRewardRequest(Action<short> callBack)
            : base(callBack)
        {
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.RedeemDailyReward; } }
    }
}
