/*
 * Builds a request to redeem the reward of one achievement type; the callback gets only a short
 * result code, with no reply payload and no error callback.
 */
using Common.NetworkCodes;
using CommonData.TypeEnums;
using System;
using Combat.Network.Requests;

namespace Combat.Network.Requests.Achievements
{
    public class RedeemAchievementRewardRequest : GameNetworkRequest
    {
        public RedeemAchievementRewardRequest(AchievementType type, Action<short> callBack)
            : base(callBack) {
            // The achievement type is sent as its int value under key 101.
            Parameters.Add((byte)ClientParameterCode.Type, (int)type);
        }

        public override MessageSubCode MessageSubCode {
            get {
                // Always the same sub code, whatever type is passed.
                return MessageSubCode.RedeemAchievementReward;
            }
        }
    }
}
