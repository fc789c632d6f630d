/*
 * Rotates a 2D vector counter-clockwise by an angle given in degrees, using the standard rotation
 * matrix.
 */
using UnityEngine;

namespace Common.ExtensionMethods
{
    public static class Vector2Extension {

        public static Vector2 Rotate (this Vector2 v, float degrees)
        {
            float sin = Mathf.Sin (degrees * Mathf.Deg2Rad);
            float cos = Mathf.Cos (degrees * Mathf.Deg2Rad);

            float tx = v.x;
            float ty = v.y;

            // For example, (1, 0) rotated by 90 gives approximately (0, 1).
            return new Vector2(cos * tx - sin * ty, sin * tx + cos * ty);
        }
    }
}
