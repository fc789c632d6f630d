/*
 * Rotates a 2D vector counter-clockwise by the given degrees with the standard rotation matrix.
 * For example, (1,0) rotated by 90 gives about (0,1).
 */
using UnityEngine;

namespace LpClient.Utility
{
    public static class Vector2Extension
    {
        public static Vector2 Rotate(this Vector2 v, float degrees)
        {
            var sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
            var cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

            var tx = v.x;
            var ty = v.y;

            return new Vector2 {x = (cos * tx) - (sin * ty), y = (sin * tx) + (cos * ty)};
        }

    }
}
