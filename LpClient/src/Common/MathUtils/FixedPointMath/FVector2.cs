/*
 * A deterministic 2D vector over the FInt fixed-point type, with arithmetic operators, length,
 * distance, angles, and cross and dot products. Square roots and trigonometry go through
 * FPointMath. The magnitude and normalized properties forward to FVectorExtensions below, which
 * also supplies Rotate. ToPoint converts to the float CommonVector2.
 */
using System;

namespace Common.MathUtils.FixedPointMath
{
    public struct FVector
    {
        public FInt x;
        public FInt y;

        public static readonly FVector zero = new FVector(new FInt(0d), new FInt(0d));
        public static readonly FVector up = new FVector(new FInt(0d), new FInt(1d));
        public static readonly FVector down = new FVector(new FInt(0d), new FInt(-1d));
        public static readonly FVector left = new FVector(new FInt(-1d), new FInt(0d));
        public static readonly FVector right = new FVector(new FInt(1d), new FInt(0d));
        
        /// <summary>
        /// Builds components with FInt.Create from doubles, while the static vectors above use the
        /// FInt constructor.
        /// </summary>
        public FVector(double x1, double y1)
        {
            this.x = FInt.Create(x1);
            this.y = FInt.Create(y1);
        }

        public FVector(FInt x1, FInt y1)
        {
            this.x = x1;
            this.y = y1;
        }

        public static FVector Create(FInt x, FInt y)
        {
            FVector newVector;
            newVector.x = x;
            newVector.y = y;
            return newVector;
        }

        public FInt magnitude
        {
            get { return FVectorExtensions.Magnitude(this); }
        }

        public FVector normalized
        {
            get { return FVectorExtensions.Normalize(this); }
        }

        public FInt sqrMagnitude
        {
            // Squares the square-rooted length rather than summing squares directly, so the result
            // carries FPointMath.Sqrt's rounding.
            get { return magnitude * magnitude; } // Deterministic
        }

        public static FVector MoveTowards(FVector currentVector, FVector targetVector, FInt maxDistanceDelta)
        {
            // The difference is normalized and scaled, so whatever the distance to the target, the
            // step has length maxDistanceDelta. From (0,0) toward (1,0) with delta 3 it returns
            // (3,0). Equal points normalize to zero and return currentVector unchanged.
            var diffVector = targetVector - currentVector;
            diffVector = diffVector.Normalize();
            diffVector *= maxDistanceDelta;
            return currentVector + diffVector;
        }

        public static CommonVector2 ToPoint(FVector f)
        {
            // Each component passes through IntValue before becoming a float.
            return new CommonVector2(f.x.IntValue, f.y.IntValue);
        }
        
        public static FInt Distance(FVector p1, FVector p2)
        {
            var dx = p1.x - p2.x;
            var dy = p1.y - p2.y;
            var angleSqrt = dx * dx + dy * dy;
            return FPointMath.Sqrt(angleSqrt);
        }

        public static FInt Angle(FVector vector1, FVector vector2)
        {
            // Subtracts the polar angles, giving the counterclockwise turn from vector1 to vector2
            // in the units of FPointMath.PI; a negative result gets one full turn added. From
            // (1,0) to (0,-1): -π/2 + 2π = 3π/2.
            var cosAngle = FPointMath.Atan2(vector2.y, vector2.x) - FPointMath.Atan2(vector1.y, vector1.x);

            if (cosAngle < 0)
                cosAngle += 2 * FPointMath.PI;
            
            return cosAngle;
        }
 
        
        /* https://en.wikipedia.org/wiki/Cross_product
         * p1 x p2 = p1.x * p2.y - p1.y * p2.x
         */
        public static FInt CrossProductMagnitude(FVector p1, FVector p2) // Also known as cross product
        {
            // Positive when p2 lies counterclockwise of p1, negative when clockwise, and zero when
            // parallel; (1,0) with (0,1) gives 1.
            return p1.x * p2.y - p1.y * p2.x;
        }

        public static FInt DotProduct(FVector p1, FVector p2)
        {
            return p1.x * p2.x + p1.y * p2.y;
        }

        #region Operator Overloads

        public static FVector operator /(FVector f1, FInt divisor)
        {
            FVector result;
            result.x = f1.x / divisor;
            result.y = f1.y / divisor;
            return result;
        }

        public static FVector operator *(FVector f1, FInt multiplier)
        {
            FVector result;
            result.x = f1.x * multiplier;
            result.y = f1.y * multiplier;
            return result;
        }

        public static FVector operator +(FVector f1, FVector f2)
        {
            FVector result;
            result.x = f1.x + f2.x;
            result.y = f1.y + f2.y;
            return result;
        }

        public static bool operator ==(FVector f1, FVector f2)

        {
            // Component-wise exact comparison with no tolerance; != is its negation.
            return f1.x == f2.x && f1.y == f2.y;
        }

        public static bool operator !=(FVector f1, FVector f2)

        {
            return (f1 == f2) == false;
        }

        public static FVector operator -(FVector f1, FVector f2)
        {
            FVector result;
            result.x = f1.x - f2.x;
            result.y = f1.y - f2.y;
            return result;
        }

        #endregion
        
        public override string ToString()
        {
            return "(" + x.ToDouble() + ", " + y.ToDouble() + ")";
        }
    }
}

namespace Common.MathUtils.FixedPointMath
{
    public static class FVectorExtensions
    {
        public static FInt Magnitude(this FVector vector)
        {
            return FPointMath.Sqrt(vector.x * vector.x + vector.y * vector.y);
        }

        public static FVector Normalize(this FVector vector)
        {
            var magnitude = Magnitude(vector);
            // A zero-length vector returns zero instead of dividing by zero.
            if (magnitude > 0)
            {
                return vector / magnitude;
            }

            return FVector.zero;
        }

        public static FVector Rotate(this FVector v, FInt degrees)
        {
            // Applies the standard 2D rotation matrix, with the angle passed straight to
            // FPointMath.Sin and Cos. Where sin is 1 and cos is 0, (1,0) becomes (0,1).
            var sin = FPointMath.Sin(degrees);
            var cos = FPointMath.Cos(degrees);
 
            var tx = v.x;
            var ty = v.y;
 
            FVector rotatingVector = new FVector
            {
                x = (cos * tx) - (sin * ty),
                y = (sin * tx) + (cos * ty),
            };
            return rotatingVector;
        }
    }
}
