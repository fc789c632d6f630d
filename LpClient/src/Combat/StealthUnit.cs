/*
 * Cycles a unit between hidden and visible states. While in stealth, time spent accumulates until
 * TimeInStealthSeconds, then the unit becomes visible. While visible, a stealth amount refills at
 * StealthRegenerationPerSecond, plus StealthGainFromBuilding for each destroyed target building,
 * and hiding resumes once it reaches StealthMax.
 */
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using UnityEngine;

namespace Combat
{
    public class StealthUnit : Unit
    {
        private bool _isInStealth;
        private FInt _stealthAmount;
        private FInt _timeInStealth;

        public Color NormalColor;
        public Color StealthColor;

        public StealthUnit(Units.IUnitView view, UnitShoot unitShoot, UnitData unitData, UnitMove unitMove, UnitModel unitModel,
                            UnitDeploy unitDeploy, Health health, GridManager gridManager, 
                                CombatBuildingManager combatBuildingManager, MineManager mineManager,
                                    Common.Utilities.IRandomGenerator randomGenerator) : 
                                        base(view, unitShoot, unitData, unitMove, unitModel, unitDeploy, health, gridManager, 
                                                combatBuildingManager, mineManager, randomGenerator) { }

        /// <summary>
        /// Hidden units report false here.
        /// </summary>
        public override bool IsVisible { get { return !_isInStealth; } }

        private void Awake()
        {
            // Calling this starts the unit hidden with an empty stealth amount.
            TurnStealthOn();
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (_isInStealth)
            {
                _timeInStealth += deltaTime;
                CheckIfStealthOver();
            }
            else
            {
                // Example: a rate of 2 per second and a maximum of 10 give 5 seconds of visibility
                // before hiding again.
                _stealthAmount += deltaTime * UnitModel.StealthRegenerationPerSecond;
                CheckIfEnoughStealth();
            }
        }

        public override void OnTargetBuildingDestroyed(CombatBuilding building)
        {
            base.OnTargetBuildingDestroyed(building);
            // Added even while in stealth; TurnStealthOn zeroes the amount only when hiding
            // starts, so a gain during stealth carries into the next visible period.
            _stealthAmount += UnitModel.StealthGainFromBuilding;
        }

        private void CheckIfStealthOver()
        {
            if (_timeInStealth >= UnitModel.TimeInStealthSeconds)
                TurnStealthOff();
        }

        private void CheckIfEnoughStealth()
        {
            if (_stealthAmount >= UnitModel.StealthMax)
                TurnStealthOn();
        }

        /// <summary>
        /// Public, so other code can end stealth early; the stealth timer restarts at zero.
        /// </summary>
        public void TurnStealthOff()
        {
            _timeInStealth = new FInt(0.0);
            _isInStealth = false;
        }

        private void TurnStealthOn()
        {
            _stealthAmount = new FInt(0.0);
            _isInStealth = true;
        }
    }
}
