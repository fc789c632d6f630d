/*
 * Unit projectile that, on arrival, asks the building manager for area damage in a circle of the
 * unit's AoE radius around a point captured at initialization. It does this instead of damaging
 * one target.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class RocketeerProjectile : UnitProjectile
    {
        private FInt _damageAreaRadius;
        private FVector _targetPosition;
        
        public RocketeerProjectile(IProjectileView view, ProjectileData projectileData, IRandomGenerator randomGenerator) : base(view, projectileData, randomGenerator)
        {
        }

        public override void InitializeUnitProjectile(UnitShootTarget unitShootTarget, UnitModel unitModel, int extraDamage)
        {
            base.InitializeUnitProjectile(unitShootTarget, unitModel, extraDamage);
            _damageAreaRadius = unitModel.AoeRadius;
            // This point is the target's position, not the edge point the base overload computes
            // for the flight, so the damage circle is centred on the building while the projectile
            // stops short of it.
            _targetPosition = unitShootTarget.Position;
        }

        protected override void ProjectileAction()
        {
            // The base hit roll is skipped, so this damage applies regardless of
            // HitChancePercentage.
            CombatBuildingManager.DoAreaDamage(_targetPosition, _damageAreaRadius, new ProjectileDamageData(DoesRedirectToShieldBuilding,Damage));
        }
    }
}
