using Combat;
using Common.MathUtils.FixedPointMath;
using UnityEngine;

namespace LpClient.Combat
{
    /// <summary>
    /// Bridges deterministic fixed-point vectors and Unity float vectors. A round trip FVector to
    /// Vector2 and back need not give the same raw values.
    /// </summary>
    public static class FPointConversionUtilities
    {
        public static Vector2 ToVector2(this FVector p)
        {
            Vector2 result = new Vector2
            {
                x = FIntConversions.ToFloat(p.x),
                y = FIntConversions.ToFloat(p.y)
            };
            return result;
        }

        /// <summary>
        /// z is passed separately because FVector carries only x and y.
        /// </summary>
        public static Vector3 ToVector3(this FVector p, FInt z)
        {
            Vector3 result = new Vector3
            {
                x = FIntConversions.ToFloat(p.x),
                y = FIntConversions.ToFloat(p.y),
                z = FIntConversions.ToFloat(z)
            };
            return result;
        }

        public static FVector ToFPoint(this Vector2 p)
        {
            FVector result = new FVector
            {
                x = new FInt(p.x),
                y = new FInt(p.y),
            };
            return result;
        }

        /// <summary>
        /// The Convert overloads do the same as ToVector2 and ToFPoint; callers use them both as
        /// extensions and in the static form.
        /// </summary>
        public static Vector2 Convert(this FVector p)
        {
            Vector2 result = new Vector2
            {
                x = FIntConversions.ToFloat(p.x),
                y = FIntConversions.ToFloat(p.y)
            };
            return result;
        }

        public static FVector Convert(this Vector2 p)
        {
            FVector result = new FVector
            {
                x = new FInt(p.x),
                y = new FInt(p.y)
            };
            return result;
        }
    }
}
