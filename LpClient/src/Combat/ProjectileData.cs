/*
 * Mutable position that a Projectile advances each tick, plus a ParentLayer value.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ProjectileData
    {
        public FVector Position { get; set; }
        public int ParentLayer { get; set; }

    }
}
