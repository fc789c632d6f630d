/*
 * Projectile fired by a unit. Overloads that take a UnitShootTarget aim at a point on the line
 * from the building's centre toward the projectile, half the building's inner width short of the
 * centre. The other overloads take an explicit target point. Damage is the base damage plus
 * extraDamage percent of it. Velocity and hit chance come from the arguments or the unit model.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class UnitProjectile : Projectile
    {
        public UnitProjectile(IProjectileView view, ProjectileData projectileData, IRandomGenerator randomGenerator) : base(view, projectileData, randomGenerator)
        {
        }

        public virtual void InitializeUnitProjectile(UnitShootTarget target, UnitModel unitProperties, int extraDamage)
        {
            // Example: starting at (0,0), with the building centre at (10,0) and InnerSize.x 4,
            // the aim point is (8,0).
            var targetPosition = target.Position - (target.Position - ProjectileData.Position).normalized*target.BuildingModel.InnerSize.x/2;
            InitializeUnitProjectile(target, targetPosition, unitProperties, extraDamage);
        }

        public virtual void InitializeUnitProjectile(UnitShootTarget target, int damage, FInt velocity, int extraDamage, int hitChancePercentage)
        {
            var targetPosition = target.Position - (target.Position - ProjectileData.Position).normalized * target.BuildingModel.InnerSize.x / 2;
            InitializeUnitProjectile(target, targetPosition, damage,velocity,extraDamage, hitChancePercentage);
        }

        public virtual void InitializeUnitProjectile(ShootTarget shootTarget, FVector targetPosition, int damage, FInt velocity, int extraDamage, int hitChancePercentage)
        {
            Damage = damage;
            if (extraDamage != 0)
            {
                // Example: damage 50 with extraDamage 20 gives 50/100 = 0.5, times 20 = 10, so
                // Damage is 60; fractions follow FInt.ToInt.
                Damage += ((new FInt(damage) / 100) * extraDamage).ToInt();
            }
            HitChancePercentage = hitChancePercentage;
            CommonInitialization(targetPosition, shootTarget, velocity);
        }

        public virtual void InitializeUnitProjectile(ShootTarget shootTarget, FVector targetPosition, UnitModel unitProperties, int extraDamage)
        {
            Damage = unitProperties.Damage;
            if (extraDamage != 0)
            {
                Damage += ((new FInt(unitProperties.Damage)/100)*extraDamage).ToInt();
            }
            HitChancePercentage = unitProperties.HitChancePercentage;
            // The unit model provides damage, hit chance and projectile velocity, so this overload
            // needs no explicit stats.
            CommonInitialization(targetPosition, shootTarget, unitProperties.ProjectileVelocity);
        }
    }
}
