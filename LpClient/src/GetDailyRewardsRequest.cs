/*
 * Requests the daily rewards with no parameters under the GetDailyRewards subcode. The callback
 * receives one DailyRewardCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetDailyRewardsRequest : GameNetworkRequest<DailyRewardCommon>
{
    public GetDailyRewardsRequest(Action<short, DailyRewardCommon> callBack)
        : base(callBack)
    {
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetDailyRewards; } }
}
