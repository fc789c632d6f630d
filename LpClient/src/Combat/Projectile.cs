/*
 * Moves a projectile in a straight line at constant speed from its start position toward a target
 * point, adding up elapsed fixed-point time and resolving the shot once the precomputed flight
 * time is reached. One of the CommonInitialization overloads must run before OnUpdate to set
 * velocity and flight time, and Initialize supplies the managers that subclasses use. On arrival,
 * ProjectileAction applies damage, OnProjectileDone reports the target point, and the projectile
 * is destroyed, raising OnProjectileDestoyed and then dropping both event handlers.
 */
using UnityEngine;
using System;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class Projectile
    {
        public event ProjectileEvent OnProjectileDestoyed = delegate { };
        public event ProjectileEventWithPosition OnProjectileDone = delegate { };
        public delegate void ProjectileEvent();
        public delegate void ProjectileEventWithPosition(FVector position);

        private FInt _currentFlightTime;
        protected FInt TotalFlightTime;
        private FVector _velocity;
        private bool _isDestroyed;

        protected CombatBuildingManager CombatBuildingManager;
        protected ArmyActionsManager ArmyActionsManager;
        protected ProjectileData ProjectileData;
        private readonly IProjectileView _view;
        private readonly IRandomGenerator _randomGenerator;
        public ShootTarget Target { get; private set; }
        public FVector TargetPosition { get; protected set; }
        public int Damage { get; protected set; }
        /// <summary>
        /// Defaults to false; Shield.TakeDamage reads this flag to decide whether to forward the
        /// damage to a shield building instead of absorbing it.
        /// </summary>
        public virtual bool DoesRedirectToShieldBuilding { get { return false; } }
        /// <summary>
        /// Subclass initializers overwrite this value; CheckIfDidHit compares each roll against it.
        /// </summary>
        protected int HitChancePercentage = 100;

        public Projectile(IProjectileView view, ProjectileData projectileData, IRandomGenerator randomGenerator)
        {
            _view = view;
            ProjectileData = projectileData;
            _randomGenerator = randomGenerator;
        }

        public void Initialize(CombatBuildingManager combatBuildingManager, ArmyActionsManager armyActionsManager)
        {
            CombatBuildingManager = combatBuildingManager;
            ArmyActionsManager = armyActionsManager;
        }

        public virtual void OnUpdate(FInt deltaTime)
        {
            // Flight time is checked before the position moves, so the arrival tick resolves the
            // hit at the previous position, and then still advances the position once more.
            UpdateBulletFlightTime(deltaTime);
            UpdatePosition(deltaTime);
            _view.OnUpdate(deltaTime);
        }

        private void UpdatePosition(FInt deltaTime)
        {
            ProjectileData.Position += _velocity * deltaTime;
        }

        private void UpdateBulletFlightTime(FInt deltaTime)
        {
            _currentFlightTime += deltaTime;
            if (_currentFlightTime >= TotalFlightTime)
            {
                HandleProjectileInDestination();
            }
        }

        protected void CommonInitialization(FVector targetPosition, ShootTarget target, FInt velocity)
        {
            Target = target;
            SpeedAndFlightTimeInitialization(targetPosition, velocity);
        }

        protected void CommonInitialization(FVector targetPosition, FInt velocity)
        {
            SpeedAndFlightTimeInitialization(targetPosition, velocity);
        }

        private void SpeedAndFlightTimeInitialization(FVector targetPosition, FInt velocity)
        {
            // Example: starting at (0,0) with target (6,8) and velocity 2, the direction is
            // (0.6,0.8), _velocity is (1.2,1.6), distance is 10 and TotalFlightTime is 5.
            _velocity = (targetPosition - ProjectileData.Position).Normalize() * velocity;
            var distance = (targetPosition - ProjectileData.Position).magnitude;
            TotalFlightTime = distance / velocity;
            TargetPosition = targetPosition;
            // With a target, the view receives the target's position read at this moment; without
            // one, it receives the fixed aim point.
            if (Target != null)
            {
                _view.SetTargetInfo(Target.Position, TotalFlightTime.ToDouble(), _velocity.magnitude.ToFloat());
            }
            else
            {
                _view.SetTargetInfo(targetPosition, TotalFlightTime.ToDouble(), _velocity.magnitude.ToFloat());
            }
        }

        private void HandleProjectileInDestination()
        {
            // Damage is applied before OnProjectileDone fires and before the destroy step clears
            // Target.
            ProjectileAction();
            if (OnProjectileDone != null)
            {
                OnProjectileDone(TargetPosition);
            }
            HandleDestroyingProjectile();
        }

        protected virtual void ProjectileAction()
        {
            if (Target != null && CheckIfDidHit())
                Target.Health.TakeDamage(new ProjectileDamageData(DoesRedirectToShieldBuilding, Damage));
        }

        private bool CheckIfDidHit()
        {
            // A roll counts as a hit when it is at or below the percentage, so with the default of
            // 100 every roll from 0 to 100 hits.
            var chance = _randomGenerator.GetNext(0, 100);
            if (chance <= HitChancePercentage)
            {
                return true;
            }
            return false;
        }

        public void HandleDestroyingProjectile()
        {
            // Target is cleared first, so ProjectileManager.RemoveProjectile no longer matches
            // this projectile.
            Target = null;
            DestroyProjectile();
            if (OnProjectileDestoyed != null)
            {
                OnProjectileDestoyed();
                // Handlers are dropped only after OnProjectileDestoyed has fired, so a repeated
                // call neither notifies listeners again nor keeps them referenced.
                OnProjectileDone = null;
                OnProjectileDestoyed = null;
            }
        }

        public void DestroyProjectile()
        {
            // The flag lets both HandleDestroyingProjectile and
            // ProjectileManager.DestroyProjectiles call this method while the view is destroyed
            // only once.
            if (_isDestroyed) return;
            _isDestroyed = true;
            _view.DestroyProjectile();
        }
    }
}
