/*
 * Tracks a building's health as one of four display states and updates the building's graphics and
 * defence shooting to match. The Health events drive the transitions. Zero always forces Destroyed
 * and max always forces FullHealth. Any other change moves Destroyed to Reviving, or FullHealth to
 * Damaged. Damaged and Reviving are left only through the zero or max events. Initialize must run
 * once to apply the starting visuals without effects. DefenceBuilding may be assigned at any time
 * and is skipped while null.
 */
using System;
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using UnityEngine;

namespace Combat
{
    public class BuildingHealthStateController
    {
        private DefenceBuilding _defenceBuilding;
        private readonly IBuildingHealthView _buildingHealthView;
        private readonly IBuildingView _buildingView;
        private readonly Health _health;
        private BuildingHealthState _healthState;
        private readonly bool _isAttack;

        public BuildingHealthStateController(IBuildingView buildingView, Health health, bool isAttack)
        {
            _buildingView = buildingView;
            _buildingHealthView = buildingView.GetHealthView();
            _health = health;
            _isAttack = isAttack;

            health.OnHealthChanged += HandleOnHealthChanged;
            health.OnHealthZero += HealthOnOnHealthZero;
            health.OnHealthMax += HandleOnHealthMax;
        }

        /// <summary>
        /// The starting flag is refined against current health before the visuals are applied. For
        /// example, not destroyed with 50 of 100 health starts as Damaged, and destroyed with 30
        /// health starts as Reviving. Passing false suppresses the explosion and particle effects.
        /// </summary>
        public void Initialize(bool isDestroyed)
        {
            if (isDestroyed)
            {
                _healthState = BuildingHealthState.Destroyed;
            }
            else
            {
                _healthState = BuildingHealthState.FullHealth;
            }

            SolveState();
            ChangeState(false);
        }

        public DefenceBuilding DefenceBuilding
        {
            get { return _defenceBuilding; }
            set { _defenceBuilding = value; }
        }

        private void HandleOnHealthMax(Health health)
        {
            _healthState = BuildingHealthState.FullHealth;
            ChangeState(true);
        }

        /// <summary>
        /// Visuals are reapplied only when the state actually changes, so repeated damage while
        /// Damaged does not rerun ChangeState.
        /// </summary>
        private void HandleOnHealthChanged(Health health)
        {
            var originalState = _healthState;
            SolveState();
            if (originalState != _healthState)
            {
                ChangeState(true);
            }
        }

        /// <summary>
        /// Moves only out of Destroyed or FullHealth. A building at 100 of 100 that drops to 99
        /// becomes Damaged, while a Damaged building stays Damaged whatever its health does here.
        /// </summary>
        private void SolveState()
        {
            if (_healthState == BuildingHealthState.Destroyed)
            {
                //Destroyed can only go towards reviving (or stay same)
                if (_health.CurrentHealth > 0)
                {
                    _healthState = BuildingHealthState.Reviving;
                }
            }
            else if (_healthState == BuildingHealthState.FullHealth)
            {
                if (_health.CurrentHealth < _health.OriginalHealth)
                {
                    _healthState = BuildingHealthState.Damaged;
                }
            }
        }

        /// <summary>
        /// Unlike health changes, the zero and max events always rerun the visuals with effects,
        /// even if the state was already the same.
        /// </summary>
        private void HealthOnOnHealthZero(Health health)
        {
            _healthState = BuildingHealthState.Destroyed;
            ChangeState(true);
        }

        /// <summary>
        /// Applies the graphics, health bar, ruins and shooting for the current state. The doEffect
        /// flag only matters for Destroyed, where it controls the explosion and power particle.
        /// </summary>
        private void ChangeState(bool doEffect)
        {
            switch (_healthState)
            {
                // Full health resumes shooting, hides the bar and clears the ruins. The building
                // returns to its not-captured graphic, which takes the attack flag.
                case BuildingHealthState.FullHealth:
                    if (_defenceBuilding != null)
                    {
                        _defenceBuilding.ContinueShooting();
                    }

                    _buildingHealthView.HideBar();
                    _buildingHealthView.ShowEmphasisEffect();
                    _buildingView.TurnToNotCapturedGraphic(_isAttack);
                    _buildingHealthView.RemoveRuins();
                    break;
                case BuildingHealthState.Damaged:
                    _buildingView.TurnToNotCapturedGraphic(_isAttack);
                    _buildingHealthView.ShowEmphasisEffect();
                    _buildingHealthView.ShowDamageBar();
                    break;
                case BuildingHealthState.Destroyed:
                    if (_defenceBuilding != null)
                    {
                        _defenceBuilding.StopShooting();
                    }

                    _buildingHealthView.HideEmphasisEffect();
                    _buildingView.TurnToCapturedGraphic();
                    _buildingHealthView.HideBar();
                    _buildingHealthView.TurnToRuins();

                    if (doEffect)
                    {
                        _buildingHealthView.DoExplosion();
                    }

                    if (doEffect)
                    {
                        _buildingView.DoPowerParticle();
                    }

                    break;
                // Reviving keeps the captured graphic and ruins of Destroyed but shows the
                // reviving bar instead of hiding it.
                case BuildingHealthState.Reviving:
                    _buildingHealthView.HideEmphasisEffect();
                    _buildingView.TurnToCapturedGraphic();
                    _buildingHealthView.ShowRevivingBar();
                    _buildingHealthView.TurnToRuins();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(_healthState.ToString());
            }
        }
    }
}
