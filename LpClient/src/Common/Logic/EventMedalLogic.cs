/*
 * Computes the medal and resource rewards for one event attack. Damage is compared with the unit
 * layout's configured average damage per attack to get a percentage. That percentage picks the
 * highest medal whose threshold it meets. Each unlocked base resource is then scaled by a random
 * multiplier, scaled again by the medal's multiplier, and rounded. The random generator is created
 * from the attack id in the constructor and is drawn once per unlocked resource, so the order of
 * BaseRewardTypes decides which draw each resource gets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Constants.Event;
using Common.Utilities;
using CommonData;
using CommonData.TypeEnums.Events;
using SubServerCommon.Utilities;

namespace Common.Logic
{
    public class EventMedalLogic
    {
        private readonly int _damage;
        private readonly int _planetLevel;
        private readonly IRandomGenerator _random;
        private readonly string _unitLayoutId;
        private readonly RounderService _rounderService;

        public EventMedalLogic(string unitLayoutId, Guid attackId, int planetLevel, int damage)
        {
            _unitLayoutId = unitLayoutId;
            _planetLevel = planetLevel;
            _damage = damage;
            _random = RandomGenerator.GetNewInstance(attackId);
            _rounderService = new RounderService();
        }

        private EventRewardConstant EventRewardConstant
        {
            get { return Conf.Instance.EventConstant.EventRewardConstant; }
        }

        /// <summary>
        /// Looks up the layout by the id given at construction; a missing layout throws, so
        /// GetRewards fails for unknown layouts whenever damage is non-zero.
        /// </summary>
        private int AverageDamagePerAttack
        {
            get
            {
                UnitLayoutConstant unitLayout =
                   Conf.Instance.EventConstant.UnitLayouts.FirstOrDefault(
                       u => u.Id.Equals(_unitLayoutId));

                if (unitLayout != null) return unitLayout.AverageDamagePerAttack;

                throw new InvalidOperationException("Unit layout is null");
            }
        }

        public BaseRewardConstant BaseReward
        {
            get
            {
                // The planet level is used directly as the index into BaseRewards, so the table
                // needs an entry at that level.
                BaseRewardConstant constant = EventRewardConstant.BaseRewards[_planetLevel];
                return constant;
            }
        }

        public EventMedaltRewardData GetRewards()
        {
            // Zero damage returns no medal and no rewards, and skips the layout lookup entirely.
            if (_damage == 0)
            {
                return new EventMedaltRewardData(EventMedalType.None, new RewardData[0]);
            }

            // Damage is expressed as a rounded percentage of the layout average; e.g. 150 damage
            // against an average of 100 gives 150.
            int damagePercentage = Convert.ToInt32(((float)_damage/(float)AverageDamagePerAttack)*100.0f);

            List<EventRewardMedalConstant> medalList = new List<EventRewardMedalConstant>(EventRewardConstant.Medals);
            // The comparer orders medals by descending threshold, so the first threshold met in
            // the loop below is the highest one reached.
            medalList.Sort(
                (c1, c2) =>

                    {
                        if (c1.DamagePercentageNeeded < c2.DamagePercentageNeeded)
                        {
                            return 1;
                        }

                        if (c1.DamagePercentageNeeded == c2.DamagePercentageNeeded)
                        {
                            return 0;
                        }

                        return -1;
                    });

            EventRewardMedalConstant medalConstant = null;
            foreach (EventRewardMedalConstant rewardMedalConstant in medalList)
            {
                if (damagePercentage >= rewardMedalConstant.DamagePercentageNeeded)
                {
                    medalConstant = rewardMedalConstant;
                    break;
                }
            }

            if (medalConstant == null)
            {
                // Reached when the percentage is below every configured threshold.
                throw new InvalidOperationException("Could not solve medal with damage percentage: " + damagePercentage);
            }

            List<RewardData> reward = new List<RewardData>();
            foreach (RewardTypeConstant baseRewardConstant in BaseReward.BaseRewardTypes)
            {
                // Resources whose unlock level is above the planet level are left out of the
                // reward list.
                bool hasUnlocked = _planetLevel >= LevelLimitLogic.SolveResourceUnlockLevel(baseRewardConstant.RewardType);
                if (hasUnlocked)
                {
                    int rewardAmount = ApplyBaseRewardMultiplierToResources(baseRewardConstant.Amount);
                    // The medal multiplier applies after the random base multiplier; the product
                    // is truncated toward zero before rounding.
                    rewardAmount = (int)(medalConstant.RewardMultiplier * rewardAmount);
                    int rounded = _rounderService.GetRoundedToNearest(rewardAmount);
                    reward.Add(new RewardData(baseRewardConstant.RewardType, rounded));
                }
            }

            return new EventMedaltRewardData(medalConstant.MedalType, reward.ToArray());
        }

        /// <summary>
        /// Scales an amount by 1 + (Multiplier − 1)·r, with r taken from the generator. E.g.
        /// Multiplier 1.5 and r 0.4 give 1.2, so 1000 becomes 1200.
        /// </summary>
        private int ApplyBaseRewardMultiplierToResources(int resourceAmount)
        {
            float minimumMultiplier = 1f;
            float maximumMultiplier = BaseReward.Multiplier;

            float delta = maximumMultiplier - minimumMultiplier;
            double r = _random.GetNextDouble();
            float m = ((float) (delta*r));
            float appliedMultiplier = minimumMultiplier + m;

            return Convert.ToInt32(resourceAmount*appliedMultiplier);
        }
    }
}
