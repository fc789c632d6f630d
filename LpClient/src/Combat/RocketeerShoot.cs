/*
 * Makes each regular rocketeer shot start a burst of three follow-up rockets. After a shot,
 * OnUpdate accumulates time and fires another rocket at the current target every
 * FollowingRocketDelaySeconds. Once three have gone out, the burst stops and the counter resets.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class RocketeerShoot : UnitShoot
    {
        private int _additionalShots;
        private bool _shootinAdditional;
        private FInt _timeSinceLastAdditionalShot;

        public RocketeerShoot(Units.IUnitView unitView, IShootView shootView, UnitData unitData, ProjectileManager projectileManager, IRandomGenerator randomGenerator) : 
                                                                                                                    base(unitView, shootView, unitData, projectileManager, randomGenerator) { }

        public override void OnUpdate( FInt deltaTime )
        {
            base.OnUpdate( deltaTime );

            if (_shootinAdditional)
            {
                LoadAdditionalShot( deltaTime );
            }
        }

        private void LoadAdditionalShot( FInt deltaTime )
        {
            _timeSinceLastAdditionalShot += deltaTime;

            // Example with a delay of 0.2 and frames of 0.1: follow-up rockets go on the second,
            // fourth and sixth frame, and any overshoot is dropped by the reset.
            if ( _timeSinceLastAdditionalShot >= UnitData.UnitModel.FollowingRocketDelaySeconds)
            {
                ShootAgain();
                _timeSinceLastAdditionalShot = new FInt(0.0);   
            }
        }

        protected override void InitializeProjectile(Projectile projectileScript)
        {
            base.InitializeProjectile(projectileScript);

            var rocketeerProjectile = projectileScript as UnitProjectile;
            if (rocketeerProjectile != null)
                rocketeerProjectile.InitializeUnitProjectile(UnitShootTarget, UnitData.UnitModel, ExtraDamage);
        }
        
        protected override void AfterShot(Projectile projectile)
        {
            base.AfterShot(projectile);

            if (!_shootinAdditional)
            {
                _shootinAdditional = true;
            }
            ResetLoading();
        }

        private void ShootAgain()
        {
            DoShoot(Target, UnitData.Position);
            _additionalShots++;
            // Three follow-ups per burst; the counter returns to zero for the next burst.
            if (_additionalShots >= 3)
            {
                _shootinAdditional = false;
                _additionalShots   = 0;
            }
        }
    }
}
