/*
 * Gives a fast-firing building a scattered aim: for each projectile it rolls which distance band
 * around the building to use, then picks a random unit in that band whose direction lies within 45
 * of the direction to the current target. Only when such a unit is found is the projectile
 * registered and aimed at it; the view effect is initialized either way. Target changes and stops
 * are forwarded to the view as well.
 */
using System.Linq;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using CommonData.TypeEnums;

namespace Combat
{
    public class FastShooterShoot : BuildingShoot
    {
        private readonly IFastShooterShootView _fastShooterShootView;

        public FastShooterShoot(IShootView view, ProjectileManager projectileManager, BuildingModel buildingModel,
            ArmyActionsManager armyActionsManager, BuildingProjectileFactory buildingProjectileFactory, IRandomGenerator randomGenerator) :
            base(view, projectileManager, buildingModel, armyActionsManager, buildingProjectileFactory, randomGenerator)
        {
            // Throws InvalidCastException unless the view implements IFastShooterShootView.
            _fastShooterShootView = (IFastShooterShootView) view;
        }

        protected override void InitializeProjectile(Projectile projectileScript)
        {
            BuildingProjectile buildingProjectile = projectileScript as BuildingProjectile;
            if (buildingProjectile == null)
            {
                CombatLog.Error("Could not transform to building projectile script");
                return;
            }

            // Null when the rolled band holds no suitable unit or the roll falls outside all
            // bands; the projectile is then neither added to the manager nor initialized.
            ShootTarget shootTarget = FindTarget();

            if (shootTarget != null)
            {
                ProjectileManager.AddProjectile(projectileScript);
                buildingProjectile.InitializeBuildingProjectile(Damage, shootTarget, BuildingModel);
            }

            _fastShooterShootView.InitializeEffect(ProjectilePositions);
        }

        private ShootTarget FindTarget()
        {
            Sector sector = SolveSector();

            ShootTarget shootTarget = null;
            switch (sector)
            {
                case Sector.First:
                    // Bands are rings: the first spans from zero to FirstSectorRadius, and each
                    // later one from the previous radius to its own.
                    shootTarget = FindUnitsInSector(BuildingModel.FirstSectorRadius, new FInt(0));
                    break;
                case Sector.Second:
                    shootTarget = FindUnitsInSector(BuildingModel.SecondSectorRadius, BuildingModel.FirstSectorRadius);
                    break;
                case Sector.Third:
                    shootTarget = FindUnitsInSector(BuildingModel.ThirdSectorRadius, BuildingModel.SecondSectorRadius);
                    break;
            }

            return shootTarget;
        }

        private Sector SolveSector()
        {
            // Bands take cumulative slices of the roll, e.g. percentages 50, 30 and 20 with a roll
            // of 65 give Second, since 65 is above 50 and at most 80.
            int randomNumber = RandomGenerator.GetNext(0, 100);
            int firstProbability = BuildingModel.FirstSectorProbabilityPercentage;
            int secondProbability = BuildingModel.SecondSectorProbabilityPercentage;
            int thirdProbability = BuildingModel.ThirdSectorProbabilityPercentage;

            if (randomNumber <= firstProbability)
            {
                return Sector.First;
            }

            if (randomNumber <= firstProbability + secondProbability)
            {
                return Sector.Second;
            }

            if (randomNumber <= firstProbability + secondProbability + thirdProbability)
            {
                return Sector.Third;
            }

            // Rolls above the sum of the three percentages select no band, so FindTarget returns
            // null.
            return Sector.None;
        }

        private ShootTarget FindUnitsInSector(FInt maxRadius, FInt minRadius)
        {
            // Distances are measured from the shooter's Position, not from the model's
            // CenterPosition.
            var allUnitsInRange = ArmyActionsManager.GetUnitsInRange(Position, maxRadius);
            if (allUnitsInRange.Length > 0)
            {
                // The inner bound is inclusive, so a unit exactly at minRadius counts for the
                // outer band.
                var unitsInSectorRange = allUnitsInRange.Where(u => FVector.Distance(Position, u.UnitData.Position) >= minRadius).ToArray();
                if (unitsInSectorRange.Length > 0)
                {
                    var unitsInNarrowSector = unitsInSectorRange.Where(u =>
                    {
                        var v1 = u.UnitData.Position - Position;
                        // The current target's direction is the aiming axis; only units within 45
                        // of it qualify.
                        var v2 = Target.Position - Position;
                        var angle = FPointMath.Abs(FVector.Angle(v1, v2));

                        var narrowSectorAngle = new FInt(45d);

                        return angle <= narrowSectorAngle;
                    }).ToArray();

                    if (unitsInNarrowSector.Length > 0)
                    {
                        // Uniform pick among the qualifying units, using the shared random
                        // generator.
                        int randomNumber = RandomGenerator.GetNext(0, unitsInNarrowSector.Length);
                        Unit randomUnit = unitsInNarrowSector[randomNumber];
                        return new ShootTarget(randomUnit.UnitData, randomUnit.Health);
                    }
                }
            }

            return null;
        }

        public override void SetTarget(ShootTarget target)
        {
            base.SetTarget(target);
            _fastShooterShootView.SetTarget(target);
        }

        public override void StopShoot()
        {
            base.StopShoot();
            _fastShooterShootView.RemoveTarget();
        }

        private enum Sector
        {
            First,
            Second,
            Third,
            None
        }
    }
}
