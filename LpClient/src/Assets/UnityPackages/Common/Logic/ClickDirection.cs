/*
 * Maps a 2D vector to one of eight compass directions. It measures the counterclockwise angle from
 * the positive x-axis, shifts it by a static offset, and buckets it into 45-degree octants.
 */
using UnityEngine;

namespace Assets.UnityPackages.Common.Logic
{
    /// <summary>
    /// Resolve casts the octant index 0–7 straight to this enum, so member order must stay as
    /// declared.
    /// </summary>
    public enum Direction
    {
        North,
        NorthEast,
        East,
        SouthEast,
        South,
        SouthWest,
        West,
        NorthWest
    };

    // https://answers.unity.com/questions/1247079/calculating-clicked-direction-isometric-transformi.html
    //Visual Explanation https://answers.unity.com/questions/1247079/attachments/1247079atta1.png
    // direction Offset Angle (paint :D) 
    //Visual Explanation https://answers.unity.com/questions/1247079/attachments/1247079atta2.png

    public class DirectionResolver
    {
        /// <summary>
        /// Static and shared by every Resolve call; changing it rotates all results.
        /// </summary>
        public static float offsetAngle = 45;
        public static Direction Resolve(Vector2 direction)
        {
            var angle = GetAngle360(new Vector2(1, 0), direction);
            // Adding 22.5 centres each octant and % 8 wraps angles past 360. With offset 45, (0,1)
            // gives 90 → (90+67.5)/45 = 3.5 → 3, SouthEast.
            var octant = (int)((angle + 22.5f + offsetAngle) / 45) % 8;
            return (Direction)octant;
        }

        public static float GetAngle180(Vector3 vector1, Vector3 vector2)
        {
            // Vector3.Angle is unsigned (0–180); the cross product's z supplies the sign, and
            // Mathf.Sign(0) is 1, so opposite vectors give +180.
            return Mathf.Sign(Vector3.Cross(vector1, vector2).z) * Vector3.Angle(vector1, vector2);
        }

        public static float GetAngle360(Vector3 vector1, Vector3 vector2)
        {
            var angle = GetAngle180(vector1, vector2);
            return angle < 0 ? angle + 360 : angle;
        }
    }
}
