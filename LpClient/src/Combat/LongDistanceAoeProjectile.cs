/*
 * Building projectile that deals area damage where it lands. Both initialization overloads run the
 * base setup first and then record the building's DamageRange. When the projectile acts, it
 * damages everything within that range of the projectile's own current position, not the original
 * target point, and asks the view for an explosion there.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class LongDistanceAoeProjectile : BuildingProjectile
    {
        private FInt _damageRange;
        private readonly ILongDistanceAoeProjectileView _longDistanceAoeProjectileView;

        public LongDistanceAoeProjectile(IProjectileView view, ProjectileData projectileData, IRandomGenerator randomGenerator) : base(view, projectileData, randomGenerator)
        {
            // The view must implement ILongDistanceAoeProjectileView, or construction throws
            // InvalidCastException.
            _longDistanceAoeProjectileView = (ILongDistanceAoeProjectileView) view;
        }

        public override void InitializeBuildingProjectile(int damage, ShootTarget target, BuildingModel buildingModel)
        {
            base.InitializeBuildingProjectile(damage, target, buildingModel);
            _damageRange = buildingModel.DamageRange;
        }

        public override void InitializeBuildingProjectile(int damage, FVector targetPosition, BuildingModel buildingModel)
        {
            base.InitializeBuildingProjectile(damage, targetPosition, buildingModel);
            _damageRange = buildingModel.DamageRange;
        }

        protected override void ProjectileAction()
        {
            // ProjectileData.Position is read at action time, so the blast is centered wherever
            // the projectile is when it acts.
            ArmyActionsManager.DoAreaDamage(ProjectileData.Position, _damageRange, Damage);
            _longDistanceAoeProjectileView.InstantiateExplosion(ProjectileData.Position);
        }
    }
}
