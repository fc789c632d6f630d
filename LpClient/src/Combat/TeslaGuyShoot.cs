/*
 * Fires chain lightning: a shot hits its target and may then jump to further buildings. Each hop
 * raises the chain index that selects the chance and damage multiplier from the unit model. When a
 * projectile completes, a random roll against the current chance decides whether the next shot
 * goes, from the hit point, to the first building within ChainRange that has not been hit yet.
 * When the roll fails or no building is found, the chain resets and Target returns to the one held
 * when shooting started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class TeslaGuyShoot : UnitShoot
    {
        /// <summary>
        /// Buildings already hit in the current chain; excluded from the next hop and cleared when
        /// the chain ends.
        /// </summary>
        private readonly List<CombatBuilding> _shotBuildings = new List<CombatBuilding>();

        private int _currentChain;
        private FVector _currentPosition;
        private UnitShootTarget _nextTarget;
        /// <summary>
        /// Restored as Target when a chain ends; set to null if that building is destroyed.
        /// </summary>
        private UnitShootTarget _originalTarget;
        private readonly CombatBuildingManager _combatBuildingManager;
        private readonly ITeslaGuyShootView _teslaGuyShootView;


        #region Constructors        
        public TeslaGuyShoot( Units.IUnitView unitView, IShootView shootView, UnitData unitData, ProjectileManager projectileManager, CombatBuildingManager combatBuildingManager, IRandomGenerator randomGenerator ) : base( unitView, shootView, unitData, projectileManager, randomGenerator)
        {
            _combatBuildingManager = combatBuildingManager;
            _teslaGuyShootView = (ITeslaGuyShootView)shootView;
        }

        private FInt CurrentChainChance
        {
            // ChainChance and ChainDamageMultiplier need an entry for each chain index a chain can
            // reach.
            get { return UnitData.UnitModel.ChainChance[_currentChain]; }
        }

        private FInt CurrentChainDamageMultiplier
        {
            get { return UnitData.UnitModel.ChainDamageMultiplier[_currentChain]; }
        }

        #endregion

        public override void StartShoot()
        {
            base.StartShoot();
            _originalTarget = UnitShootTarget;
            _nextTarget = UnitShootTarget;
            _currentPosition = UnitData.Position;
            _currentChain = 0;
        }

        protected override void InitializeProjectile(Projectile projectileScript)
        {
            base.InitializeProjectile(projectileScript);
            // Example: Damage 100 with a multiplier of 0.5 at the current index gives 50; extra
            // damage is scaled the same way.
            var chainDamage = Convert.ToInt32(Damage * CurrentChainDamageMultiplier.ToDouble());
            var chainExtraDamage = Convert.ToInt32(ExtraDamage * CurrentChainDamageMultiplier.ToDouble());

            var teslaGuyProjectile = projectileScript as UnitProjectile;
            if (teslaGuyProjectile != null)
                teslaGuyProjectile.InitializeUnitProjectile(_nextTarget, chainDamage, UnitData.UnitModel.ProjectileVelocity, chainExtraDamage, HitChancePercentage);
            // The effect starts at the hop's origin: the unit itself for the first shot, the
            // previous hit point afterwards.
            _teslaGuyShootView.InstantiateEffect( _currentPosition, _nextTarget.Position );
        }

        protected override void AfterShot(Projectile projectile)
        {
            base.AfterShot(projectile);    
            // ContinueChain runs when this projectile reports it is done, receiving the hit
            // position.
            projectile.OnProjectileDone += ContinueChain;
            _nextTarget = (UnitShootTarget) projectile.Target;
        }

        private void ContinueChain(FVector currentPosition)
        {
            // The index rises before the roll, so the first hop after the opening shot uses entry
            // 1.
            UpdateDamageAndChainChance();

            if (_nextTarget != null)
            {
                // Building may be null; TryFindNewTarget filters null entries out.
                _shotBuildings.Add(_nextTarget.Building);
                _nextTarget = null;

                if ( !TryChain( currentPosition ) )
                    EndChain();
            }
            else
                EndChain();
        }

        private void UpdateDamageAndChainChance()
        {
            _currentChain++;
        }

        private void EndChain()
        {
            _shotBuildings.Clear();
            _currentChain = 0;
            // Resetting to the start target lets the next regular shot aim at it again.
            Target = _originalTarget;
        }

        protected override void InitiateShot()
        {
            // When Target is set, the chain follows it from the unit's own position.
            if (Target != null)
            {
                _nextTarget = UnitShootTarget;
            }
            _currentPosition = UnitData.Position;
            DoShoot(Target, _currentPosition);
        }

        private bool TryChain(FVector currentPosition)
        {
            var testIfChainSucceed = TestIfChainSucceed();

            if (testIfChainSucceed)
            {
                var nextTarget = TryFindNewTarget(currentPosition);
                if (nextTarget != null)
                {
                    _nextTarget = nextTarget;
                    _currentPosition = currentPosition;
                    DoShoot(nextTarget, currentPosition);
                    return true;
                }
            }

            return false;
        }

        public override void OnTargetBuildingDestroyed(CombatBuilding building)
        {
            base.OnTargetBuildingDestroyed(building);

            // A destroyed building leaves the exclusion list; if it was the start target, the
            // chain ends with no target to restore.
            if (_shotBuildings.Contains(building))
                _shotBuildings.Remove(building);

            if (_originalTarget != null && _originalTarget.Building == building)
                _originalTarget = null;
        }

        private bool TestIfChainSucceed()
        {
            var rnd = new FInt(RandomGenerator.GetNextDouble());
            // Example: a chance of 0.3 and a roll of 0.25 continue the chain; a roll of 0.3 or
            // more ends it.
            if (rnd < CurrentChainChance)
                return true;

            return false;
        }

        private UnitShootTarget TryFindNewTarget(FVector currentPosition)
        {
            var excludedList = _shotBuildings.Where(b => b != null).ToArray();
            var target = _combatBuildingManager.GetFirstBuildingInRange( currentPosition, 
                                                                            UnitData.UnitModel.ChainRange, excludedList);
            if (target != null)
            {
                return target;
            }
            return null;
        }
    }
}
