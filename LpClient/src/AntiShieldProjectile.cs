/*
 * A unit projectile that differs from its base only by always answering true to
 * DoesRedirectToShieldBuilding.
 */
using Combat;

public class AntiShieldProjectile : UnitProjectile
{
    public AntiShieldProjectile(IProjectileView view, ProjectileData projectileData,
        Common.Utilities.IRandomGenerator randomGenerator) : base(view, projectileData, randomGenerator)
    {
    }

    public override bool DoesRedirectToShieldBuilding
    {
        get { return true; }
    }
}
