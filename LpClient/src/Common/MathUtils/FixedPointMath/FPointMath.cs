using System;

namespace Common.MathUtils.FixedPointMath
{
    /// <summary>
    /// Math functions on FInt. Angles are in radians. Everything is integer-only (square root by
    /// bits, trigonometry by CORDIC with 30 fractional bits inside), so results are the same on
    /// every device.
    /// </summary>
    public static class FPointMath
    {
        public static readonly FInt PI = FInt.Create(12868L);
        public static readonly FInt Rad2Deg = FInt.Create(234684L);

        private const int CordicShift = 30;
        private const int ToRawShift = CordicShift - FInt.SHIFT_AMOUNT;
        private const long PiQ30 = 3373259426L;
        private const long HalfPiQ30 = PiQ30 / 2;
        private const long TwoPiQ30 = PiQ30 * 2;
        // Product of 1/sqrt(1 + 2^-2i) over the iterations: the CORDIC gain, pre-applied.
        private const long CordicGainQ30 = 652032874L;

        // atan(2^-i) with 30 fractional bits.
        private static readonly long[] AtanTable =
        {
            843314857L, 497837829L, 263043837L, 133525159L, 67021687L, 33543516L, 16775851L,
            8388437L, 4194283L, 2097149L, 1048576L, 524288L, 262144L, 131072L, 65536L, 32768L,
            16384L, 8192L, 4096L, 2048L, 1024L, 512L, 256L, 128L, 64L, 32L, 16L, 8L, 4L, 2L, 1L
        };

        public static FInt Abs(FInt value)
        {
            return value.RawValue < 0 ? FInt.Create(-value.RawValue) : value;
        }

        public static FInt Sqrt(FInt value)
        {
            if (value.RawValue < 0)
            {
                throw new ArgumentOutOfRangeException("value", "Square root of a negative number");
            }

            // sqrt(raw / 2^s) * 2^s = sqrt(raw * 2^s)
            UInt128 number = (UInt128)(ulong)value.RawValue << FInt.SHIFT_AMOUNT;
            UInt128 result = 0;
            UInt128 bit = (UInt128)1 << 126;
            while (bit > number)
            {
                bit >>= 2;
            }

            while (bit != 0)
            {
                if (number >= result + bit)
                {
                    number -= result + bit;
                    result = (result >> 1) + bit;
                }
                else
                {
                    result >>= 1;
                }
                bit >>= 2;
            }

            return FInt.Create((long)result);
        }

        public static FInt Sin(FInt angle)
        {
            long sin, cos;
            SinCos(angle, out sin, out cos);
            return FromQ30(sin);
        }

        public static FInt Cos(FInt angle)
        {
            long sin, cos;
            SinCos(angle, out sin, out cos);
            return FromQ30(cos);
        }

        /// <summary>
        /// Angle of the point (x, y) from the positive x axis, in (-PI, PI]. Zero for (0, 0).
        /// </summary>
        public static FInt Atan2(FInt y, FInt x)
        {
            long px = x.RawValue;
            long py = y.RawValue;
            if (px == 0 && py == 0)
            {
                return FInt.Create(0L);
            }

            long offset = 0;
            if (px < 0)
            {
                // Turn the point half a circle into the right half plane and add it back after.
                offset = py >= 0 ? PiQ30 : -PiQ30;
                px = -px;
                py = -py;
            }

            // Headroom for the CORDIC gain, precision for small inputs.
            while (Math.Max(Math.Abs(px), Math.Abs(py)) >= (1L << 56))
            {
                px >>= 1;
                py >>= 1;
            }
            while (Math.Max(Math.Abs(px), Math.Abs(py)) < (1L << 40))
            {
                px <<= 1;
                py <<= 1;
            }

            long z = 0;
            for (int i = 0; i < AtanTable.Length; i++)
            {
                long nx;
                if (py > 0)
                {
                    nx = px + (py >> i);
                    py = py - (px >> i);
                    z += AtanTable[i];
                }
                else
                {
                    nx = px - (py >> i);
                    py = py + (px >> i);
                    z -= AtanTable[i];
                }
                px = nx;
            }

            return FromQ30(z + offset);
        }

        private static void SinCos(FInt angle, out long sin, out long cos)
        {
            long z = (long)(((Int128)angle.RawValue << ToRawShift) % TwoPiQ30);
            if (z > PiQ30)
            {
                z -= TwoPiQ30;
            }
            else if (z < -PiQ30)
            {
                z += TwoPiQ30;
            }

            // CORDIC converges for |z| <= PI/2; mirror the rest: sin(PI - a) = sin a, cos(PI - a) = -cos a.
            bool negateCos = false;
            if (z > HalfPiQ30)
            {
                z = PiQ30 - z;
                negateCos = true;
            }
            else if (z < -HalfPiQ30)
            {
                z = -PiQ30 - z;
                negateCos = true;
            }

            long x = CordicGainQ30;
            long y = 0;
            for (int i = 0; i < AtanTable.Length; i++)
            {
                long nx;
                if (z >= 0)
                {
                    nx = x - (y >> i);
                    y = y + (x >> i);
                    z -= AtanTable[i];
                }
                else
                {
                    nx = x + (y >> i);
                    y = y - (x >> i);
                    z += AtanTable[i];
                }
                x = nx;
            }

            sin = y;
            cos = negateCos ? -x : x;
        }

        private static FInt FromQ30(long value)
        {
            return FInt.Create((value + (1L << (ToRawShift - 1))) >> ToRawShift);
        }
    }
}
