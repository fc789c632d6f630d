/*
 * Fires rockets in bursts of ProjectileCount taken from the building constants. The first rocket
 * of a burst comes through the base shot flow; InitiateShot counts it and enables follow-ups, and
 * OnUpdate then fires another each time AdditionalRocketDelay accumulates until the count is
 * reached, when AfterShot zeroes the count and ends the burst. Each rocket aims at a random point
 * within AoeRange of the target, pushed out to MinRange if it lands closer to the building.
 */
using Common;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using CommonData.TypeEnums;

namespace Combat
{
    public class LongDistanceAoeShoot : BuildingShoot
    {
        private FVector[] _projectilePositionsRight;
        private FInt _timeSinceLastAdditionalShot;
        private int _rocketCount;
        private BuildingConstant _buildingConstant;
        /// <summary>
        /// Read once from the constants for this building type, so it is the same at every level.
        /// </summary>
        private readonly FInt _additionalRocketDelay;
        private bool _shootingAdditional;

        public int ParentLayer { get; set; }

        public LongDistanceAoeShoot(IShootView view, ProjectileManager projectileManager, BuildingModel buildingModel,
            ArmyActionsManager armyActionsManager, BuildingProjectileFactory buildingProjectileFactory, IRandomGenerator randomGenerator) :
            base(view, projectileManager, buildingModel, armyActionsManager, buildingProjectileFactory, randomGenerator)
        {
            _buildingConstant = Conf.Instance.GetBuildingConstant(BuildingType.BuildingLongDistanceAoe);
            _additionalRocketDelay = new FInt(_buildingConstant.AdditionalRocketDelay);
            // Default layer until LongDistanceAoe assigns the view's layer when it sets a target.
            ParentLayer = 2;
        }

        public bool StillInRange => CheckTargetStillInRange();

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);

            // Follow-ups only run between the first rocket of a burst and the point where
            // AfterShot ends it.
            if (_rocketCount < _buildingConstant.ProjectileCount && _shootingAdditional)
            {
                LoadAdditionalShot(deltaTime);
            }
        }

        private void LoadAdditionalShot(FInt deltaTime)
        {
            _timeSinceLastAdditionalShot += deltaTime;

            if (_timeSinceLastAdditionalShot >= _additionalRocketDelay)
            {
                ShootAgain();
                // Zeroed rather than reduced by the delay, so time beyond the delay is not carried
                // into the next rocket.
                _timeSinceLastAdditionalShot = new FInt(0);
            }
        }

        protected override void InitiateShot()
        {
            _rocketCount++;
            _shootingAdditional = true;
            base.InitiateShot();
            
        }

        private void ShootAgain()
        {
            InitiateShot();
        }

        protected override Projectile CreateProjectile(IProjectileView projectileView, FVector projectilePosition)
        {
            return _buildingProjectileFactory.Create(projectileView, BuildingModel.Type,projectilePosition, CurrentFacing,ParentLayer);
        }

        protected override void InitializeProjectile(Projectile projectileScript)
        {
            // Added before the type check, so a projectile of another type is still registered but
            // never aimed.
            ProjectileManager.AddProjectile(projectileScript);
            LongDistanceAoeProjectile buildingProjectile = projectileScript as LongDistanceAoeProjectile;
            if (buildingProjectile != null)
            {
                FVector randomTargetPosition = GetRandomTargetPosition(Target.Position);

                if (FVector.Distance(BuildingModel.CenterPosition, randomTargetPosition) < BuildingModel.MinRange)
                {
                    // Moves the point along the same ray to exactly MinRange, e.g. MinRange 4 and
                    // a point at distance 3 give a point at distance 4 in the same direction.
                    randomTargetPosition = BuildingModel.CenterPosition + (randomTargetPosition -
                                           BuildingModel.CenterPosition).Normalize() * BuildingModel.MinRange;
                }
                buildingProjectile.InitializeBuildingProjectile(Damage, randomTargetPosition, BuildingModel);
            }
            else
            {
                CombatLog.Error("Could not convert to building projectile script");
            }
        }

        private FVector GetRandomTargetPosition(FVector targetPosition)
        {
            FInt range = BuildingModel.AoeRange;
            // The offset radius is AoeRange times a random double; its direction rotates the up
            // vector by a random integer from GetNext(0, 360).
            FInt randomRangeMultiplier = new FInt(RandomGenerator.GetNextDouble());
            FInt randomAoeRange = range * randomRangeMultiplier;
            FInt randomAngle = new FInt(RandomGenerator.GetNext(0, 360));
            FVector randomDirection = FVector.up.Rotate(randomAngle);
            FVector randomTargetPosition = targetPosition + randomDirection * randomAoeRange;

            return randomTargetPosition;
        }

        protected override void AfterShot(Projectile projectile)
        {
            base.AfterShot(projectile);

            ResetLoading();

            if (_rocketCount < _buildingConstant.ProjectileCount)
            {
                ResetLoading();
            }
            else
            {
                // Burst complete: clearing the count and the flag stops OnUpdate from firing more
                // until the next InitiateShot.
                _rocketCount = 0;
                _shootingAdditional = false;
            }
        }
    }
}
