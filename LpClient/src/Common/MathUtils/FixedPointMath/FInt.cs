using System;

namespace Common.MathUtils.FixedPointMath
{
    /// <summary>
    /// Fixed-point number with 12 fractional bits (1.0 is a raw value of 4096). All arithmetic
    /// works on the raw long value only, so the battle simulation gives identical results on
    /// every device and replays recorded from raw values come back exactly.
    /// </summary>
    public struct FInt : IEquatable<FInt>, IComparable<FInt>, IComparable
    {
        public const int SHIFT_AMOUNT = 12;
        public const long One = 1L << SHIFT_AMOUNT;

        public long RawValue;

        public FInt(int value)
        {
            // An int shifted by 12 fits in a long without overflow; for example, 3 becomes raw
            // 12288.
            RawValue = (long)value << SHIFT_AMOUNT;
        }

        public FInt(double value)
        {
            // Math.Round rounds to the nearest raw value, with midpoints going to even. For
            // example, 0.1 gives 409.6, stored as 410, which reads back as 0.10009765625.
            RawValue = (long)Math.Round(value * One);
        }

        /// <summary>
        /// Takes a raw value as it is stored (for example by the VCR), not a whole number.
        /// </summary>
        public static FInt Create(long rawValue)
        {
            FInt result;
            result.RawValue = rawValue;
            return result;
        }

        public static FInt Create(double value)
        {
            return new FInt(value);
        }

        /// <summary>
        /// Whole part, rounded down (toward negative infinity).
        /// </summary>
        public int IntValue
        {
            // The arithmetic shift floors, so raw -2048 (-0.5) gives -1, not 0.
            get { return (int)(RawValue >> SHIFT_AMOUNT); }
        }

        public int ToInt()
        {
            return IntValue;
        }

        public double ToDouble()
        {
            return (double)RawValue / One;
        }

        #region Operator Overloads

        public static FInt operator +(FInt a, FInt b)
        {
            return Create(a.RawValue + b.RawValue);
        }

        public static FInt operator -(FInt a, FInt b)
        {
            return Create(a.RawValue - b.RawValue);
        }

        public static FInt operator -(FInt a)
        {
            return Create(-a.RawValue);
        }

        public static FInt operator *(FInt a, FInt b)
        {
            // The raw product carries 24 fractional bits, so it is shifted back by 12. For
            // example, 1.5 times 2 is 6144 times 8192, which is 50331648, shifted to 12288, which
            // is 3.0.
            return Create((long)(((Int128)a.RawValue * b.RawValue) >> SHIFT_AMOUNT));
        }

        public static FInt operator *(FInt a, int b)
        {
            return Create(a.RawValue * b);
        }

        public static FInt operator *(int a, FInt b)
        {
            return Create(a * b.RawValue);
        }

        public static FInt operator /(FInt a, FInt b)
        {
            // Pre-shifting the dividend keeps 12 fractional bits in the quotient, which truncates
            // toward zero. For example, 1.0 / 3 gives 16777216 / 12288 = 1365. A zero divisor
            // throws DivideByZeroException.
            return Create((long)(((Int128)a.RawValue << SHIFT_AMOUNT) / b.RawValue));
        }

        public static FInt operator /(FInt a, int b)
        {
            return Create(a.RawValue / b);
        }

        public static FInt operator %(FInt a, FInt b)
        {
            return Create(a.RawValue % b.RawValue);
        }

        public static bool operator ==(FInt a, FInt b)
        {
            return a.RawValue == b.RawValue;
        }

        public static bool operator !=(FInt a, FInt b)
        {
            return a.RawValue != b.RawValue;
        }

        public static bool operator <(FInt a, FInt b)
        {
            return a.RawValue < b.RawValue;
        }

        public static bool operator >(FInt a, FInt b)
        {
            return a.RawValue > b.RawValue;
        }

        public static bool operator <=(FInt a, FInt b)
        {
            return a.RawValue <= b.RawValue;
        }

        public static bool operator >=(FInt a, FInt b)
        {
            return a.RawValue >= b.RawValue;
        }

        public static implicit operator FInt(int value)
        {
            return new FInt(value);
        }

        public static implicit operator FInt(float value)
        {
            return new FInt(value);
        }

        public static implicit operator FInt(double value)
        {
            return new FInt(value);
        }

        public static explicit operator int(FInt value)
        {
            return value.IntValue;
        }

        #endregion

        public bool Equals(FInt other)
        {
            return RawValue == other.RawValue;
        }

        public override bool Equals(object obj)
        {
            return obj is FInt && ((FInt)obj).RawValue == RawValue;
        }

        public override int GetHashCode()
        {
            return RawValue.GetHashCode();
        }

        public int CompareTo(FInt other)
        {
            return RawValue.CompareTo(other.RawValue);
        }

        public int CompareTo(object obj)
        {
            // A non-FInt object throws InvalidCastException, and null throws
            // NullReferenceException on unboxing.
            return CompareTo((FInt)obj);
        }

        public override string ToString()
        {
            // The double is formatted with the current culture, so the text depends on that
            // culture's decimal separator.
            return ToDouble().ToString();
        }
    }
}
