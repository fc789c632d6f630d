/*
 * Something a projectile can aim at: its Health, and a Position read from its position data each
 * time, so a moving target reports where it is now.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ShootTarget
    {
        private readonly IPositionData _positionData;
        public Health Health { get; private set; }
        public FVector Position { get { return _positionData.Position; } }

        public ShootTarget(IPositionData positionData, Health health)
        {
            _positionData = positionData;
            Health = health;
        }
    }
}
