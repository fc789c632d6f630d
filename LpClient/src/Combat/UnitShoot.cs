/*
 * Drives a unit's attack on a building target on top of the shared Shoot behaviour. It supplies
 * the unit's position and facing, and builds unit projectiles. Each projectile is initialised with
 * the target, the unit model and any explosive-rounds extra damage. Range is checked against the
 * unit range widened by the building's size. Listeners learn of each shot through OnAfterShot and
 * of an out-of-range target through OnNotOnRange.
 */
using Combat.Units;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using System;

namespace Combat
{
    public class UnitShoot : Shoot
    {
        private readonly ExplosiveRoundsBooster _explosiveRoundsBooster;
        private readonly UnitProjectileFactory _unitProjectileFactory;
        protected readonly UnitData UnitData;

        public event Action OnAfterShot = () => { };
        public event Action<ShootTarget> OnNotOnRange = (a) => { };

        /// <summary>
        /// Attaches an explosive-rounds effect to the unit view immediately, so the booster exists
        /// from construction and can be started at any time.
        /// </summary>
        public UnitShoot(IUnitView unitView, IShootView shootView, UnitData unitData, ProjectileManager projectileManager, IRandomGenerator randomGenerator)
            : base(shootView, projectileManager, unitData.UnitModel.ProjectilePositionsPrimary, randomGenerator)
        {
            _unitProjectileFactory = new UnitProjectileFactory(randomGenerator);

            // create explosive rounds booster
            var unitColorEffect = unitView.AddExplosiveRounds();
            _explosiveRoundsBooster = new ExplosiveRoundsBooster(unitColorEffect);

            UnitData = unitData;
        }

        public override FVector TargetCenterPosition => Target.Position;

        /// <summary>
        /// The cast throws if the current target is not a UnitShootTarget, so only that kind of
        /// target should be assigned here.
        /// </summary>
        protected UnitShootTarget UnitShootTarget => (UnitShootTarget)Target;
        protected override FVector Position => UnitData.Position;
        protected override int CurrentFacing => UnitData.CurrentFacing;
        protected int ExtraDamage => _explosiveRoundsBooster == null ? 0 : _explosiveRoundsBooster.ExtraDamage;

        public void StartExplosiveRounds(FInt duration, int damageIncrease)
        {
            _explosiveRoundsBooster.StartBoost(duration, damageIncrease);
        }

        public override void StartShoot()
        {
            base.StartShoot();

            // Turns the unit toward the target and sets its speed to zero when shooting starts.
            UnitData.CurrentDirection = Target.Position - UnitData.Position;
            UnitData.CurrentSpeed = 0;
        }

        public override void SetTarget(ShootTarget target)
        {
            Target = target;
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (_explosiveRoundsBooster != null)
                _explosiveRoundsBooster.OnUpdate(deltaTime);
        }

        /// <summary>
        /// Stops shooting only when the destroyed building is the one currently targeted; other
        /// buildings are ignored.
        /// </summary>
        public virtual void OnTargetBuildingDestroyed(CombatBuilding combatBuilding)
        {
            if (Target == null)
                return;

            if (UnitShootTarget.Building != combatBuilding)
                return;

            StopShoot();
        }

        protected override void InitializeProjectile(Projectile projectileScript)
        {
            base.InitializeProjectile(projectileScript);

            var unitProjectile = projectileScript as UnitProjectile;
            if (unitProjectile != null)
            {
                unitProjectile.InitializeUnitProjectile(UnitShootTarget, UnitData.UnitModel, ExtraDamage);
            }
        }

        protected override void AfterShot(Projectile projectile)
        {
            OnAfterShot();
        }

        /// <summary>
        /// Combines the level-based unit range with the target building's inner size through
        /// AttackBuildingLogic.
        /// </summary>
        public virtual FInt SolveRangeWithTargetRadius()
        {
            FInt range = UnitData.UnitModel.Range;
            FVector buildingRadius = UnitShootTarget.BuildingModel.InnerSize;
            return AttackBuildingLogic.GetRangeWithBuildingRadius(range, buildingRadius);
        }

        protected override Projectile CreateProjectile(IProjectileView projectileView, FVector projectilePosition)
        {
            return _unitProjectileFactory.Create(projectileView, UnitData.UnitModel.UnitType, projectilePosition, CurrentFacing);
        }

        /// <summary>
        /// Checks a given position, not the unit's own, against the widened range; a distance
        /// exactly equal to the range counts as in range.
        /// </summary>
        public bool CheckIfTargetOnRange(FVector position)
        {
            if (Target == null)
                return false;

            FInt range = SolveRangeWithTargetRadius();

            if (FVector.Distance(position, TargetCenterPosition) <= range)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the same test from the unit's current position, but a miss also raises OnNotOnRange
        /// with the target before returning false.
        /// </summary>
        protected override bool CheckTargetStillInRange()
        {
            FInt range = SolveRangeWithTargetRadius();
            if (FVector.Distance(Position, TargetCenterPosition) <= range)
            {
                return true;
            }

            else
            {
                OnNotOnRange(Target);
                return false;
            }
        }
    }
}
