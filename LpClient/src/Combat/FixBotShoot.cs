/*
 * Picks and heals friendly units for a healer bot. Targets come from a fixed priority over the
 * squad's units and then over units from ArmyActionsManager, with the bot itself excluded from
 * both lists. A target in range starts shooting; otherwise OnTargetNotInRange is raised so the
 * mover can walk to it. When no target exists, or after WaitForNewTarget, OnUpdate counts up to
 * CombatSettings.FixBotNewTargetDelay and retries. Each shot ends the shooting and triggers a
 * fresh search, and range checks during shooting never drop the target.
 */
using System.Collections.Generic;
using CommonData.TypeEnums;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using System.Linq;

namespace Combat
{
    public class FixBotShoot : UnitShoot
    {
        public delegate void FixBotShootEvent();

        /// <summary>
        /// Initialised with an empty handler so raising it needs no null check.
        /// </summary>
        public event FixBotShootEvent OnTargetNotInRange = () => { };

        private FInt _timeWaited;
        private readonly SquadManager _squadManager;
        private readonly ArmyActionsManager _armyActionsManager;
        /// <summary>
        /// Starts true, so a delayed search also runs once the delay has first elapsed in OnUpdate.
        /// </summary>
        private bool _waitingForFindNewTarget = true;
        /// <summary>
        /// Set through SetUnit; ChooseTarget passes it as the exclusion list to both unit sources.
        /// </summary>
        private Unit _unit;
        
        public FixBotShoot(Units.IUnitView unitView, IShootView shootView, UnitData unitData, ProjectileManager projectileManager, SquadManager squadManager, 
                                ArmyActionsManager armyActionsManager, IRandomGenerator randomGenerator) : base(unitView, shootView, unitData, projectileManager, randomGenerator)
        {
            _armyActionsManager = armyActionsManager;
            _squadManager = squadManager;
        }

        public void SetUnit(Unit unit)
        {
            _unit = unit;
        }

        protected override void AfterShot(Projectile projectile)
        {
            // StopShoot is overridden below as a no-op, so the base version is called directly to
            // end the current shot before the new search.
            base.StopShoot();
            
            base.AfterShot(projectile);

            FindNewTarget();
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);

            UpdateFindNewTarget(deltaTime);
        }

        public override void OnTargetBuildingDestroyed(CombatBuilding combatBuilding) 
        {

        }

        private void UpdateFindNewTarget(FInt deltaTime)
        {
            if (!_waitingForFindNewTarget)
                return;

            _timeWaited += deltaTime;

            // Example with a delay of 1.0 and frames of 0.4: the sums are 0.4, 0.8 and 1.2, so the
            // search runs on the third frame and the timer restarts at zero.
            if (_timeWaited >= CombatSettings.FixBotNewTargetDelay)
            {
                _waitingForFindNewTarget = false;
                _timeWaited = new FInt(0.0);

                CombatLog.Debug("Fixbot new target delay passed");
                FindNewTarget();
            }
        }

        public void FindNewTarget()
        {
            var target = ChooseTarget();

            if (target != null)
            {
                // The chosen unit's data and health are wrapped as the shoot target, so healing
                // follows that unit's position and health.
                Target = new ShootTarget(target.UnitData, target.Health);

                if (CheckTargetInRange())
                    StartShoot();
                else
                    OnTargetNotInRange();
            }
            else
            {
                WaitForNewTarget();
            }
        }

        /// <summary>
        /// Priority, taking the first match in list order at each step: damaged non-MarketPlace
        /// squad units, damaged non-MarketPlace units from the army manager, any non-MarketPlace
        /// squad unit, any such other unit, any squad unit, then any other unit. Returns null only
        /// when both sources are empty.
        /// </summary>
        private Unit ChooseTarget()
        {
            var exludedList = new List<Unit>() { _unit };
            var allUnitsArray = _squadManager.GetAllUnits(exludedList.ToArray());
            var targetUnit = allUnitsArray.FirstOrDefault(u => u.UnitModel.UnitType != UnitType.MarketPlace
                                                                && u.Health.IsDamaged);
            Unit[] allOtherUnitsArray = null;

            if (targetUnit == null)
            {
                allOtherUnitsArray = _armyActionsManager.GetAllUnits(exludedList.ToArray());
                targetUnit = allOtherUnitsArray.FirstOrDefault(u => u.UnitModel.UnitType != UnitType.MarketPlace
                                                                    && u.Health.IsDamaged);
            }

            if (targetUnit == null)
            {
                targetUnit = allUnitsArray.FirstOrDefault(u => u.UnitModel.UnitType != UnitType.MarketPlace);
            }

            if (targetUnit == null)
            {
                targetUnit = allOtherUnitsArray.FirstOrDefault(u => u.UnitModel.UnitType != UnitType.MarketPlace);
            }

            if (targetUnit == null)
            {
                targetUnit = allUnitsArray.FirstOrDefault();
            }

            if (targetUnit == null) // Non Hemeling units are last
            {
                targetUnit = allOtherUnitsArray.FirstOrDefault();
            }

            return targetUnit;
        }
        
        public void WaitForNewTarget()
        {
            _waitingForFindNewTarget = true;
        }

        public override void StopShoot()
        {
        }

        public override void StopCompletely()
        {
            base.StopCompletely();
            StopHeal();
        }

        public void StopHeal()
        {
            IsShooting = false;
            Target = null;
        }

        /// <summary>
        /// Always in range, so any range check the base class makes through this method keeps the
        /// heal target.
        /// </summary>
        protected override bool CheckTargetStillInRange()
        {
            return true;
        }

        private bool CheckTargetInRange()
        {
            var targetRangeToSearch = UnitData.UnitModel.Range;

            var distance = FVector.Distance(UnitData.Position, Target.Position);

            if (distance <= targetRangeToSearch)
            {
                return true;
            }

            return false;
        }

        protected override void InitializeProjectile(Projectile projectileScript)
        {
            // The projectile is registered here without calling the base method, and the final
            // argument gives it no extra damage.
            ProjectileManager.AddProjectile(projectileScript);

            var fixbotProjectile = projectileScript as UnitProjectile;
            if (fixbotProjectile != null)
                fixbotProjectile.InitializeUnitProjectile(Target, Target.Position, UnitData.UnitModel, 0);
        }

        public override FInt SolveRangeWithTargetRadius()
        {
            // Returns the model range as is.
            return UnitData.UnitModel.Range;
        }
    }
}
