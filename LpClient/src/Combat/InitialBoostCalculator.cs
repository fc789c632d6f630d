/*
 * Computes the extra health, damage and damage-reduction amounts that boosts add to troops and
 * defences at the start of an attack. Level arrays come from the attack start data, and per-level
 * percentages come from Conf.Instance. The boon level and alien relic value are passed in. Each
 * method returns only the bonus amount, not the boosted total, and any source left unset
 * contributes zero.
 */
using Common.Constants;
using CommonData.EntityCommons;
using System.Linq;

namespace Combat
{
    public class InitialBoostCalculator
    {
        private readonly int[] _troopHealthBoostLevels;
        private readonly int[] _defenceBoostLevels;
        private readonly int _boonLevel;
        private readonly int _alienRelic;

        /// <summary>
        /// Leaves both level arrays null and both levels zero, so every calculation returns 0.
        /// </summary>
        public InitialBoostCalculator() { }

        public InitialBoostCalculator(int boonLevel)
        {
            _boonLevel = boonLevel;
        }

        /// <summary>
        /// Chains to the attack-start constructor first, so the level arrays are filled before the
        /// boon and relic values are stored.
        /// </summary>
        public InitialBoostCalculator(AttackStartCommon attackStartCommon, int boonLevel, int alienRelic)
            : this(attackStartCommon)
        {
            _boonLevel = boonLevel;
            _alienRelic = alienRelic;
        }

        public InitialBoostCalculator(AttackStartCommon attackStartCommon, int boonLevel)
            : this(attackStartCommon)
        {
            _boonLevel = boonLevel;
        }

        public InitialBoostCalculator(AttackStartCommon attackStartCommon)
        {
            _troopHealthBoostLevels = attackStartCommon.TroopHealthBoostLevels;
            _defenceBoostLevels = attackStartCommon.DefenceBoostLevels;
        }

        /// <summary>
        /// Each entry in the level array indexes the troop Health percentage table and is rounded
        /// separately. For example, health 200 with entries of 10% and 5% gives 20 + 10 = 30.
        /// </summary>
        public int CalculateTroopHealthBoost(int health)
        {
            TroopBoostConstant boostConstant = Conf.Instance.BoostConstant.TroopBoostConstant;
            int boostHealth = 0;
            if (_troopHealthBoostLevels != null)
            {
                foreach (var boostLevel in _troopHealthBoostLevels)
                {
                    boostHealth += System.Convert.ToInt32((boostConstant.Health[boostLevel] / 100f) * health);
                }
            }

            return boostHealth;
        }

        /// <summary>
        /// Sums the defence-station reduction and the alien-relic reduction, both computed from the
        /// same incoming damage.
        /// </summary>
        public int CalculateTroopDamageReduction(int currentDamage)
        {
            int boostHealth = CalculateDefenceBoostStationDamageReduction(currentDamage);
            boostHealth += CalculateAlienRelicDamageReduction(currentDamage);
            return boostHealth;
        }

        private int CalculateDefenceBoostStationDamageReduction(int currentDamage)
        {
            DefenceBoostConstant boostConstant = Conf.Instance.BoostConstant.DefenceBoostConstant;
            int boostHealth = 0;
            if (_defenceBoostLevels != null)
            {
                foreach (var boostLevel in _defenceBoostLevels)
                {
                    boostHealth += System.Convert.ToInt32((boostConstant.HealthBoostPercentage[boostLevel] / 100f) * currentDamage);
                }
            }

            return boostHealth;
        }

        private int CalculateAlienRelicDamageReduction(int currentDamage)
        {
            // The relic value is read directly as a percentage: 20 on damage 150 yields 30.
            var reliceHealthBoost = System.Convert.ToInt32((_alienRelic / 100f) * currentDamage);

            return reliceHealthBoost;
        }

        /// <summary>
        /// Sums the first _boonLevel entries of HealthIncreasePercentage. For example, boon level 2
        /// with entries 5 and 10 on health 400 yields 15%, which is 60. A boon level of zero gives
        /// an empty array and a result of 0.
        /// </summary>
        public int CalculateBoonDefenceHealthBoost(int currentHealth)
        {
            var healthBoosts = new float[_boonLevel];
            for (int i = 0; i < _boonLevel; i++)
            {
                healthBoosts[i] = Conf.Instance.BoonSystemConstant.HealthIncreasePercentage[i];
            }

            float sum = healthBoosts.Sum();
            return System.Convert.ToInt32(currentHealth * sum / 100f);
        }

        /// <summary>
        /// Adds the boon attack boost and the defence-station damage boost, both taken from the
        /// same base damage.
        /// </summary>
        public int CalculateAllDefenceDamageBoosts(int currentDamage)
        {
            var bonnDamageBoost = CalculateBoonAttackBoost(currentDamage);
            var defenceBoostStationDamageBoost = CalculateDefenceBoostStationDamageBoost(currentDamage);
            return bonnDamageBoost + defenceBoostStationDamageBoost;
        }

        public int CalculateBoonAttackBoost(int currentDamage)
        {
            var attackBoosts = new float[_boonLevel];
            for (int i = 0; i < _boonLevel; i++)
            {
                attackBoosts[i] = Conf.Instance.BoonSystemConstant.DamageIncrease[i];
            }

            float sum = attackBoosts.Sum();
            return System.Convert.ToInt32(currentDamage * sum / 100f);
        }

        private int CalculateDefenceBoostStationDamageBoost(int currentDamage)
        {
            DefenceBoostConstant boostConstant = Conf.Instance.BoostConstant.DefenceBoostConstant;
            int boostHealth = 0;
            if (_defenceBoostLevels != null)
            {
                foreach (var boostLevel in _defenceBoostLevels)
                {
                    boostHealth += System.Convert.ToInt32((boostConstant.DamageBoostPercentage[boostLevel] / 100f) * currentDamage);
                }
            }

            return boostHealth;
        }
    }
}
