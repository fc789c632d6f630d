/*
 * Computes signed angles between vectors measured about the z axis, and the intersection of a line
 * with a plane.
 */
using UnityEngine;

namespace LpClient.Utility
{
    public class MathUtilsClient
    {
        /// <summary>
        /// The unsigned angle from Vector3.Angle takes the sign of the cross product's z component.
        /// This gives -180..180, positive when turning from x toward y. A z of 0 counts as
        /// positive, because Mathf.Sign returns 1.
        /// </summary>
        public static float GetAngle180(Vector3 vector1, Vector3 vector2)
        {
            return Mathf.Sign(Vector3.Cross(vector1, vector2).z)
                * Vector3.Angle(vector1, vector2);
        }

        public static float GetAngle360(Vector3 vector1, Vector3 vector2)
        {
            var angle = GetAngle180(vector1, vector2);
            // Example: -90 becomes 270, and 180 stays 180.
            return (angle < 0) ? angle + 360 : angle;
        }

        public static Vector3? GetIntersectionLinePlane(Vector3 linePoint1, Vector3 linePoint2, Vector3 planePoint, Vector3 planeNormal)
        {
            // get plane line
            Vector3 lineDist = linePoint2 - linePoint1;

            // if lineDist N normal is 0, just return
            float ldn = Vector3.Dot(planeNormal, lineDist);
            // A near-zero dot product means the line is parallel to the plane, so null is
            // returned.
            if (Mathf.Abs(ldn) > 1e-05f)
            {
                // get the difference
                var diff = linePoint1 - planePoint;
                // distance is the parameter t along linePoint1 to linePoint2, not a length. A t
                // outside 0..1 still yields a point, beyond the segment.
                var distance = -Vector3.Dot(planeNormal, diff) / ldn;

                var intersection = lineDist * distance;

                return linePoint1 + intersection;
            }
            else
                return null;
        }
    }
}
