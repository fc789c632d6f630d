/*
 * Creates the projectile for a unit's shot. It builds ProjectileData at the given position,
 * initializes the view with that data and the facing, then picks the projectile class from the
 * unit type. BasicSoldierBot, EnforcerBot, SweeperBot and TeslaRunner share UnitProjectile,
 * AntiAir gets AntiShieldProjectile, and RepairBot gets FixBotProjectile, each with the shared
 * random generator.
 */
using CommonData.TypeEnums;
using Common.Utilities;
using Combat.Units;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class UnitProjectileFactory
    {
        private readonly IRandomGenerator _randomGenerator;

        public UnitProjectileFactory( IRandomGenerator randomGenerator )
        {
            _randomGenerator = randomGenerator;
        }

        #region Methods

        public Projectile Create( IProjectileView projectileView, UnitType unitType, FVector position, int currentFacing )
        {
            ProjectileData projectileData = new ProjectileData { Position = position };

            projectileView.Initialize( projectileData, currentFacing );

            switch( unitType )
            {
                case UnitType.BasicSoldierBot:
                case UnitType.EnforcerBot:
                case UnitType.SweeperBot:
                case UnitType.TeslaRunner:
                    return new UnitProjectile( projectileView, projectileData, _randomGenerator );

                case UnitType.AntiAir:
                    return new AntiShieldProjectile( projectileView, projectileData, _randomGenerator );

                case UnitType.RepairBot:
                    return new FixBotProjectile( projectileView, projectileData, _randomGenerator );

                default:
                    // Any other type throws, but only after the view has already been initialized
                    // with the new data.
                    throw new System.ArgumentOutOfRangeException( "unitType", unitType, null );
            }
        }

        #endregion
    }
}
