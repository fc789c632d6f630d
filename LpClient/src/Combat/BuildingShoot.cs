/*
 * Specializes the shared shooting behaviour for a defensive building. Shots originate from the
 * building's centre, and projectiles come from a building-specific factory. Each new projectile
 * receives the shot's damage, its target and the building's model. Facing is recomputed from the
 * current target on every read. The range check always passes, so the building never drops a
 * target for being out of range.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class BuildingShoot : Shoot
    {
        protected readonly BuildingProjectileFactory _buildingProjectileFactory;
        protected ArmyActionsManager ArmyActionsManager;
        protected BuildingModel BuildingModel;

        /// <summary>
        /// The primary projectile offsets are read from the model only once, at the level current
        /// when this object is built, and are handed to the base class.
        /// </summary>
        public BuildingShoot(IShootView view, ProjectileManager projectileManager, BuildingModel buildingModel, ArmyActionsManager armyActionsManager,
            BuildingProjectileFactory buildingProjectileFactory, IRandomGenerator randomGenerator) : base(view, projectileManager, buildingModel.ProjectilePositionsPrimary, randomGenerator)
        {
            BuildingModel = buildingModel;
            _buildingProjectileFactory = buildingProjectileFactory;
            ArmyActionsManager = armyActionsManager;
        }

        protected override FVector Position
        {
            get { return BuildingModel.CenterPosition; }
        }

        protected override int CurrentFacing
        {
            get
            {
                if (Target != null)
                {
                    // The direction to the target is normalized and snapped to one of 16 facings.
                    // With no target the facing is 0.
                    var targetDeltaPosition = (Target.Position - BuildingModel.CenterPosition).normalized;
                    return FacingSolver.GetFacing16Direction(targetDeltaPosition);
                }
                return 0;
            }
        }

        public override void SetTarget(ShootTarget target)
        {
            Target = target;
        }

        protected override Projectile CreateProjectile(IProjectileView projectileView, FVector projectilePosition)
        {
            // The factory receives the building type, the spawn position and the facing computed
            // at this moment.
            return _buildingProjectileFactory.Create(projectileView, BuildingModel.Type, projectilePosition, CurrentFacing);
        }

        protected override bool CheckTargetStillInRange()
        {
            return true;
        }

        protected override void InitializeProjectile(Projectile projectileScript)
        {
            // Base initialization runs first. If the factory produced some other Projectile
            // subtype, the cast below yields null, only an error is logged, and the projectile
            // keeps just the base setup.
            base.InitializeProjectile(projectileScript);
            var buildingProjectile = projectileScript as BuildingProjectile;
            if (buildingProjectile != null)
            {
                buildingProjectile.InitializeBuildingProjectile(Damage, Target, BuildingModel);
            }
            else
            {
                CombatLog.Error("Could not transform to building projectile script");
            }
        }

        protected override void AfterShot(Projectile projectile)
        {
        }
    }
}
