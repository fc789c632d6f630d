/*
 * After the base projectile setup, draws a lightning effect from the building position to the
 * projectile's target position.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class TeslaShoot : BuildingShoot
    {
        public TeslaShoot(IShootView view, ProjectileManager projectileManager, BuildingModel buildingModel, ArmyActionsManager armyActionsManager, BuildingProjectileFactory buildingProjectileFactory, IRandomGenerator randomGenerator) : base(view, projectileManager, buildingModel, armyActionsManager,buildingProjectileFactory,randomGenerator)
        {
        }

        protected override void InitializeProjectile(Projectile projectileScript)
        {
            base.InitializeProjectile(projectileScript);
            
            FVector startingPosition = Position;
            // Adds the offset for the current facing only when ProjectilePositions has an entry at
            // that index; otherwise the effect starts at the bare Position.
            if (ProjectilePositions.Length > CurrentFacing)
            {
                startingPosition += ProjectilePositions[CurrentFacing];
            }
            View.TryCreateTeslaLightingEffect(startingPosition, projectileScript.TargetPosition);
        }
    }
}
