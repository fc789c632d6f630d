/*
 * Gives any object a shared, readable and writable fixed-point FVector position.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public interface IPositionData
    {
        FVector Position { get; set; }
    }
}
