/*
 * A modifier that heals an area repeatedly. Use stores the position and heals right away. OnUpdate
 * then heals again each time HealInterval seconds build up, and stops once total elapsed time
 * exceeds DurationSeconds.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class RepairBlastModifier : CombatModifier
    {
        private FInt _totalTimeElapsed = new FInt(0);
        /// <summary>
        /// Time since the last heal, reset to zero on each heal. Resetting drops any overshoot, so
        /// with an interval of 1 and frames of 0.7, heals land at 1.4 and 2.8 rather than every
        /// second.
        /// </summary>
        private FInt _timeElapsed = new FInt(0);
        private readonly FInt _totalHealTime;
        private FVector _position;
        private readonly FInt _healtIntervalSeconds;
        private readonly ICombatModifierView _repairBlastView;

        public RepairBlastModifier(ICombatModifierView view, ModifierModel properties,
            ArmyActionsManager armyActionsManager, CombatBuildingManager combatBuildingManager)
            : base(view, properties, armyActionsManager, combatBuildingManager)
        {
            _totalHealTime = properties.DurationSeconds;
            _repairBlastView = view;
            _healtIntervalSeconds = properties.HealInterval;
        }

        public override void Use(FVector position)
        {
            // _position is assigned before the first heal because DoAreaHeal reads the field
            // rather than its parameter.
            _position = position;
            base.Use(position);
            DoAreaHeal(position);
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (IsUsed && !IsDone)
            {
                _timeElapsed += deltaTime;
                _totalTimeElapsed += deltaTime;
                // The comparison is strict, so a heal due exactly at the duration still happens.
                // With a duration of 5, an interval of 1 and frames of 0.5, heals land at 0, 1, 2,
                // 3, 4 and 5, and the modifier finishes at 5.5.
                if (_totalTimeElapsed > _totalHealTime)
                {
                    IsDone = true;
                    return;
                }
                if (_timeElapsed >= _healtIntervalSeconds)
                {
                    DoAreaHeal(_position);
                    _timeElapsed = new FInt(0);
                }

            }
        }

        private void DoAreaHeal(FVector position)
        {
            var radius = ModifierProperties.Radius;
            var healAmount = ModifierProperties.HealAmount;
            // The heal amount is passed negated.
            ArmyActionsManager.DoAreaHeal(_position,
                radius, -healAmount);
        }
    }
}
