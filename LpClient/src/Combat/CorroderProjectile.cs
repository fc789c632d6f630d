/*
 * Building projectile whose target overload passes the building's center as the position and a
 * fixed flight time of one instead of the building's projectile velocity; the position overload is
 * inherited unchanged.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class CorroderProjectile : BuildingProjectile
    {
        public CorroderProjectile(IProjectileView view, ProjectileData projectileData, IRandomGenerator randomGenerator) : base(view, projectileData, randomGenerator)
        {
        }

        public override void InitializeBuildingProjectile(int damage, ShootTarget target, BuildingModel buildingModel)
        {
            // TotalFlightTime is assigned before CommonInitialization so the call receives the
            // value of one.
            TotalFlightTime = new FInt(1);
            Damage = damage;
            CommonInitialization(buildingModel.CenterPosition, target, TotalFlightTime);
            
        }
    }
}
