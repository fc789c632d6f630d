/*
 * Converts movement directions to discrete 8-step or 16-step facing indices, and converts a
 * 16-step facing back to an angle in degrees, using fixed-point vector angles.
 */
using System;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class FacingSolver
    {
        protected static FInt ANGLE_UNIT16 { get { return (new FInt(360) / 16); } }
        protected static FInt ANGLE_UNIT8 { get { return (new FInt(360) / 8); } }

        /// <summary>
        /// Divides the angle from the right axis by 45 degrees, rounds, and shifts by one. For
        /// example, 90 degrees gives 2, then (2 + 9) % 8 = 3.
        /// </summary>
        public static int GetFacing8Direction(FVector currentDirection)
        {
            FInt angle = GetAngle(FVector.right, currentDirection);
            var facingConversion = Convert.ToInt32(angle.ToDouble() / ANGLE_UNIT8.ToDouble());
            return ((facingConversion + 8 + 1) % 8);
        }

        public static int GetFacing16Direction(FVector currentDirection)
        {
            FInt angle = GetAngle(currentDirection, FVector.right);
            var facingConversion = Convert.ToInt32(angle.ToDouble() / ANGLE_UNIT16.ToDouble());
            return (facingConversion + 16 - 6) % 16;
        }

        /// <summary>
        /// Maps a 16-step facing to degrees: facing 14 gives 315 + 135 = 450, which wraps to 90,
        /// the same angle the 16-step direction method maps to 14.
        /// </summary>
        public static FInt GetAngleFacing16(int facing)
        {
            FInt angle = new FInt(facing * ANGLE_UNIT16.ToDouble());
            return ((angle + new FInt(135)) % (new FInt(360)));
        }

        public static FInt GetAngle(FVector vector1, FVector vector2)
        {
            return FVector.Angle(vector1, vector2) * FPointMath.Rad2Deg;
        }
    }
}
