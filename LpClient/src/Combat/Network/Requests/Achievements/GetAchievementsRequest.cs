/*
 * Builds a request for achievements that sends no parameters; the base request is typed as an
 * AchievementCommon array, which is the callback's second argument.
 */
using System;
using CommonData.EntityCommons;
using Common.NetworkCodes;
using Combat.Network.Requests;

namespace Combat.Network.Requests.Achievements
{
    public class GetAchievementsRequest : GameNetworkRequest<AchievementCommon[]>
    {
        public GetAchievementsRequest(Action <short, AchievementCommon[]> callBack)
		: base(callBack)
		{
		}

		public override Common.NetworkCodes.MessageSubCode MessageSubCode {
			get {
				return MessageSubCode.GetAchievements;
			}
		}
    }
}
