/*
 * Base for anything that fires projectiles on a fixed-point cooldown. Subclasses supply the
 * position, facing, target selection, range check, projectile creation and post-shot hook. While
 * IsShooting, this class adds up time and, each time 1/FireRate has passed, computes a spawn point
 * from Position plus the per-facing offset. It then rechecks the target and range, builds the
 * projectile through the view and registers it with the ProjectileManager. StartShoot begins the
 * cycle only when the target is in range, and StopShoot clears the target and halts it.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using UnityEngine;

namespace Combat
{
    public abstract class Shoot
    {
        public FVector ShootStartOffSet = FVector.zero;
        private FInt _timeSinceLastShot;
        protected ProjectileManager ProjectileManager;
        protected FVector[] ProjectilePositions;
        protected IShootView View;
        protected abstract FVector Position { get; }
        protected abstract int CurrentFacing { get; }

        protected Shoot(IShootView view, ProjectileManager projectileManager, FVector[] projectilePositions, IRandomGenerator randomGenerator)
        {
            View = view;
            ProjectileManager = projectileManager;
            RandomGenerator = randomGenerator;
            view.InitializeWithLogic(this);
            ProjectilePositions = projectilePositions;
            HitChancePercentage = 100;
        }

        public FInt FireRate { get; set; }
        public int Damage { get; set; }
        public virtual FVector TargetCenterPosition { get { return Target != null ? Target.Position : FVector.zero; } }
        public ShootTarget Target { get; protected set; }
        public bool HasTarget { get { return Target != null; } }
        public int HitChancePercentage { get; set; }
        public bool IsShooting { get; set; }
        protected IRandomGenerator RandomGenerator { get; private set; }

        public abstract void SetTarget(ShootTarget target);

        public virtual void StartShoot()
        {
            if (!CheckTargetStillInRange())
                return;

            IsShooting = true;
            // Resetting the counter means the first shot comes a full interval after starting, not
            // immediately.
            _timeSinceLastShot = 0;
        }

        public virtual void OnUpdate(FInt deltaTime)
        {
            UpdateLoading(deltaTime);
        }

        protected void ResetLoading()
        {
            _timeSinceLastShot = 0;
        }

        private void UpdateLoading(FInt deltaTime)
        {
            if (!IsShooting)
            {
                return;
            }

            _timeSinceLastShot += deltaTime;

            // Example: with FireRate 2 the interval is 0.5; with steps of 0.2 a shot fires on the
            // third step at 0.6, and the extra 0.1 is discarded by the reset.
            if (_timeSinceLastShot >= 1 / FireRate)
            {
                InitiateShot();
                _timeSinceLastShot = 0;
            }
        }
        
        protected virtual void InitiateShot()
        {
            FVector projectilePosition = Position;
            // The offset is added only when the array has an entry for the current facing;
            // otherwise the shot starts at Position.
            if (ProjectilePositions != null && ProjectilePositions.Length > CurrentFacing)
            {
                projectilePosition += ProjectilePositions[CurrentFacing];
            }
            DoShoot(Target, projectilePosition);
        }

        protected void DoShoot(ShootTarget target, FVector projectilePosition)
        {
            // A lost target stops shooting entirely, while an out-of-range target only skips this
            // shot and leaves IsShooting set.
            if (target == null)
            {
                StopShoot();
                return;
            }
            if (!CheckTargetStillInRange())
                return;
            var projectileView = View.InitializeProjectileView(projectilePosition);
            Projectile projectileScript = CreateProjectile(projectileView, projectilePosition);
            // Registering the projectile with the manager gives it the managers it needs;
            // AfterShot then receives the projectile already registered.
            InitializeProjectile(projectileScript);
            AfterShot(projectileScript);
        }

        protected abstract Projectile CreateProjectile(IProjectileView projectileView, FVector projectilePosition);

        protected virtual void InitializeProjectile(Projectile projectileScript)
        {
            ProjectileManager.AddProjectile(projectileScript);
        }

        protected abstract bool CheckTargetStillInRange();

        public virtual void StopShoot()
        {
            Target = null;
            IsShooting = false;
        }

        public virtual void StopCompletely()
        {
            StopShoot();
        }

        protected abstract void AfterShot(Projectile projectile);
    }
}
