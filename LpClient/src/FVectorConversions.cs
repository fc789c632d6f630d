using Common.MathUtils.FixedPointMath;
using UnityEngine;

/// <summary>
/// Battle positions to scene positions: one battle unit is one world unit.
/// </summary>
public static class FVectorConversions
{
    public static Vector2 Convert(this FVector v)
    {
        return new Vector2((float)v.x.ToDouble(), (float)v.y.ToDouble());
    }
}
