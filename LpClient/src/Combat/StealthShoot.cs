/*
 * Gives stealth units a shoot component with the base behaviour unchanged; the constructor
 * forwards every dependency.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class StealthShoot : UnitShoot
    {
        #region Constructors        
        public StealthShoot( Units.IUnitView unitView, IShootView shootView, UnitData unitData, ProjectileManager projectileManager, IRandomGenerator randomGenerator ) : 
            base( unitView, shootView, unitData, projectileManager, randomGenerator ) { }
        
        #endregion
    }
}
