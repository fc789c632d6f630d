/*
 * Holds a settable fixed-point position, so a building location can be passed wherever
 * IPositionData is expected.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class BuildingPosition : IPositionData
    {
        public BuildingPosition(FVector position)
        {
            Position = position;
        }

        public FVector Position { get; set; }
    }
}
