/*
 * Gives projectiles fired by buildings two ways to start: toward a ShootTarget, which is passed on
 * along with its position, or toward a fixed position. Both set Damage first, then take the speed
 * from the building's ProjectileVelocity constant.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class BuildingProjectile : Projectile
    {
        public BuildingProjectile(IProjectileView view, ProjectileData projectileData, IRandomGenerator randomGenerator) : base(view, projectileData, randomGenerator)
        {
        }

        public virtual void InitializeBuildingProjectile(int damage, ShootTarget target, BuildingModel buildingModel)
        {
            Damage = damage;
            CommonInitialization(target.Position, target, new FInt(buildingModel.BuildingConstantData.ProjectileVelocity));
        }

        public virtual void InitializeBuildingProjectile(int damage, FVector targetPosition, BuildingModel buildingModel)
        {
            Damage = damage;
            CommonInitialization(targetPosition, new FInt(buildingModel.BuildingConstantData.ProjectileVelocity));
        }
    }
}
