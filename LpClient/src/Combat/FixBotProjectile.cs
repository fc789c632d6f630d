/*
 * Unit projectile that heals instead of hitting. At initialization it records the shooter's AoE
 * radius and the target's position. When the projectile acts, it heals everything within that
 * radius of the recorded point, using Damage as the heal amount, and tells the view to show the
 * heal effect.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class FixBotProjectile : UnitProjectile
    {
        private readonly IFixBotProjectileView _fixBotProjectileView;
        private FInt _areaRadius;
        private FVector _targetPosition;

        public FixBotProjectile(IProjectileView view, ProjectileData projectileData, IRandomGenerator randomGenerator) : base(view, projectileData, randomGenerator)
        {
            // The view must implement IFixBotProjectileView, or this cast throws
            // InvalidCastException during construction.
            _fixBotProjectileView = (IFixBotProjectileView) view;        
        }

        public override void InitializeUnitProjectile(ShootTarget shootTarget, FVector targetPosition,
            UnitModel unitModel, int extraDamage)
        {
            base.InitializeUnitProjectile(shootTarget, targetPosition, unitModel, extraDamage);
            _areaRadius = unitModel.AoeRadius;
            // The point is captured once here, so the heal lands where the target stood at firing
            // time, even if the target later moves.
            _targetPosition = shootTarget.Position;
        }

        protected override void ProjectileAction()
        {
            ArmyActionsManager.DoAreaHeal(_targetPosition, _areaRadius, Damage);
            _fixBotProjectileView.InstantiateHealEffect(_targetPosition, _areaRadius);
        }
    }
}
