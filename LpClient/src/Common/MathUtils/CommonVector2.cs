/*
 * A 2D float vector with component arithmetic, length, normalization, distance, angle and stepping
 * toward a point. The normalized property works on a copy through the private mutating Normalize.
 * Angle and Distance build on Dot, normalized and magnitude.
 */
using System;

namespace Common.MathUtils
{
    public struct CommonVector2
    {
        public float x;
        public float y;

        public static CommonVector2 zero
        {
            get { return new CommonVector2(0f, 0f); }
        }

        public static float Dot(CommonVector2 lhs, CommonVector2 rhs)
        {
            // The products are summed in double before the final cast back to float.
            return (float)((double)lhs.x * rhs.x + (double)lhs.y * rhs.y);
        }

        public static float Angle(CommonVector2 from, CommonVector2 to)
        {
            // Dot of the unit vectors is clamped to [-1, 1] so rounding can't push Acos out of
            // range, and the radians are scaled to degrees. A zero vector normalizes to zero,
            // which gives Dot 0 and so 90 degrees.
            return (float)Math.Acos((double)CommonMathUtils.Clamp(CommonVector2.Dot(from.normalized, to.normalized), -1f, 1f)) * 57.29578f;
        }

        public CommonVector2 normalized
        {
            get
            {
                CommonVector2 result = new CommonVector2(this.x, this.y);
                result.Normalize();
                return result;
            }
        }

        private void Normalize()
        {
            float magnitude = this.magnitude;
            // Lengths at or below 1E-05 become the zero vector instead of being divided by a
            // near-zero length.
            if (magnitude > 1E-05f)
            {
                this = this / magnitude;
            }
            else
            {
                this = CommonVector2.zero;
            }
        }

        public float magnitude
        {
            get
            {
                return (float)Math.Sqrt(this.x * this.x + this.y * this.y);
            }
        }

        public void Set(float new_x, float new_y)
        {
            this.x = new_x;
            this.y = new_y;
        }

        public static float Distance(CommonVector2 a, CommonVector2 b)
        {
            return (a - b).magnitude;
        }

        public static CommonVector2 MoveTowards(CommonVector2 current, CommonVector2 target, float maxDistanceDelta)
        {
            CommonVector2 vector = target - current;
            float magnitude = vector.magnitude;
            // A target within maxDistanceDelta is returned exactly; otherwise the step has length
            // maxDistanceDelta. For example, from (0,0) toward (3,4) with delta 2, length 5 gives
            // (1.2, 1.6). The zero check keeps a zero-length difference from being divided when
            // delta is negative.
            if (magnitude <= maxDistanceDelta || magnitude == 0f)
            {
                return target;
            }
            return current + vector / magnitude * maxDistanceDelta;
        } 

		public CommonVector2(float xValue, float yValue)
        {
            this.x = xValue;
            this.y = yValue;
        }
		
		public static CommonVector2 operator +(CommonVector2 a, CommonVector2 b)
        {
            return new CommonVector2(a.x + b.x, a.y + b.y);
        }
		
		public static CommonVector2 operator -(CommonVector2 a, CommonVector2 b)
        {
            return new CommonVector2(a.x - b.x, a.y - b.y);
        }
		
		public static CommonVector2 operator *(CommonVector2 a, float f)
        {
            return new CommonVector2(a.x * f, a.y * f);
        }
		
		public static CommonVector2 operator /(CommonVector2 a, float f)
        {
            return new CommonVector2(a.x / f, a.y / f);
        }
		
		public static bool operator ==(CommonVector2 a, CommonVector2 b)
        {
            return (a - b).magnitude <= 0f;
        }
		
		public static bool operator !=(CommonVector2 a, CommonVector2 b)
        {
            return (a - b).magnitude > 0f;
        }

		public override string ToString()
		{
			return "(" + x + "," + y + ")";
		}

		public override bool Equals(object obj)
		{
			if (!(obj is CommonVector2))
			{
				return false;
			}
			var vector2 = (CommonVector2)obj;
			return x.Equals(vector2.x) && y.Equals(vector2.y);
		}

		public override int GetHashCode()
		{
			// Shifting y's hash keeps (a, b) and (b, a) from always sharing a hash.
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}
    }
}
