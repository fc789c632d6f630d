/*
 * A modifier that supercharges the army and then blows it up. Use forces the power system to its
 * maximum boost, takes a snapshot of every current unit and starts their blink effect. OnUpdate
 * counts time after use. Once DurationSeconds pass, each unit still in the snapshot deals area
 * damage to buildings around its position and then takes damage itself. The view shows the
 * explosions, power returns to the current boost and the modifier reports done. Units that die
 * before the explosion are dropped from the snapshot through the ProgressCounter death event.
 */
using System.Linq;
using Common.MathUtils.FixedPointMath;
using System.Collections.Generic;
using CommonData.EntityCommons;

namespace Combat
{
    public class OverChargeModifier : CombatModifier
    {
        private readonly IOverChargeModifierView _overChargeView;
        private readonly PowerSystem _powerSystem;
        private FInt _timeElapsed = new FInt(0);
        private readonly FInt _timeUntilExplosion;
        private readonly ProgressCounter _progressCounter;
        /// <summary>
        /// Filled only in Use, so units spawned later are not part of the explosion.
        /// </summary>
        private readonly List<Unit> _unitsInRange = new List<Unit>();

        public OverChargeModifier(ICombatModifierView view, ModifierModel properties,
            ArmyActionsManager armyActionsManager, CombatBuildingManager combatBuildingManager,
            PowerSystem powerSystem, ProgressCounter progressCounter)
            : base(view, properties, armyActionsManager, combatBuildingManager)
        {
            _overChargeView = (IOverChargeModifierView) view;
            _powerSystem = powerSystem;
            _timeUntilExplosion = properties.DurationSeconds;
            // Subscribed at construction, before Use, so it also runs while the list is still
            // empty, where it finds nothing.
            progressCounter.OnUnitDead += HandleUnitDead;
            _progressCounter = progressCounter;
        }

        /// <summary>
        /// Matches on UnitCommon because the death event does not carry the Unit itself.
        /// </summary>
        private void HandleUnitDead(UnitCommon unitCommon)
        {
            var unit = _unitsInRange.FirstOrDefault(u => u.UnitModel.UnitCommon == unitCommon);
            if (unit != null)
                _unitsInRange.Remove(unit);
        }

        public override void Use(FVector position)
        {
            base.Use(position);
            _powerSystem.SetToMaxPowerBoost();
            _unitsInRange.AddRange(ArmyActionsManager.GetAllUnits());
            foreach (var unit in _unitsInRange)
            {
                unit.StartOverchargeBlink();
            }
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (IsUsed && !IsDone)
            {
                _timeElapsed += deltaTime;
                // IsDone is set inside ExplodeUnits, so the explosion happens only once.
                if (_timeElapsed >= _timeUntilExplosion)
                {
                    ExplodeUnits();
                }
            }
        }

        private void ExplodeUnits()
        {
            var explosionRange = ModifierProperties.ExplosionRange;
            var damage = ModifierProperties.Damage;
            // Unsubscribing before the loop means deaths caused by the loop cannot remove entries
            // from _unitsInRange while it is being enumerated.
            _progressCounter.OnUnitDead -= HandleUnitDead;
            foreach (var unit in _unitsInRange)
            {
                CombatBuildingManager.DoAreaDamage(unit.UnitData.Position, explosionRange,
                        new ProjectileDamageData(false, damage));
                unit.Health.TakeDamage(new ProjectileDamageData(true, 100000));
            }
            _overChargeView.InstantiateUnitExplosions(_unitsInRange.Select(u => u.UnitData.Position).ToArray(), 
                ModifierProperties);
            // This undoes SetToMaxPowerBoost. Between the two calls, PowerSystem only stores new
            // building progress rather than applying it.
            _powerSystem.SetToCurrentPowerBoost();
            IsDone = true;
        }
    }
}
