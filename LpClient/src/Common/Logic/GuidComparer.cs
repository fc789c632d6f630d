/*
 * Orders two Guids field by field: a 32-bit field, two 16-bit fields, then eight single bytes,
 * each compared as unsigned. Create rebuilds the multi-byte fields from ToByteArray, which stores
 * them little-endian. CompareTo returns at the first field that differs.
 */
using System;

namespace Common.Logic
{
    public class GuidComparer
    {
        /// <summary>
        /// Holds the Guid's parts in comparison order; the earliest field carries the most weight.
        /// </summary>
        private struct GuidComponentModel
        {
            public int A;
            public short B;
            public short C;
            public byte D;
            public byte E;
            public byte F;
            public byte G;
            public byte H;
            public byte I;
            public byte J;
            public byte K;
        }

        public static int CompareTo(Guid first, Guid second)
        {
            var lBytes = Create(first);
            var rBytes = Create(second);
            if (lBytes.A != rBytes.A)
            {
                // The casts to uint make the comparison unsigned. A short is sign-extended, yet
                // this still keeps 16-bit unsigned order: 0x8000 becomes 0xFFFF8000, which exceeds
                // 0x7FFF.
                return GetResult((uint) lBytes.A, (uint) rBytes.A);
            }
            if (lBytes.B != rBytes.B)
            {
                return GetResult((uint) lBytes.B, (uint) rBytes.B);
            }
            if (rBytes.C != lBytes.C)
            {
                return GetResult((uint) lBytes.C, (uint) rBytes.C);
            }
            if (rBytes.D != lBytes.D)
            {
                return GetResult(lBytes.D, rBytes.D);
            }
            if (rBytes.E != lBytes.E)
            {
                return GetResult(lBytes.E, rBytes.E);
            }
            if (rBytes.F != lBytes.F)
            {
                return GetResult(lBytes.F, rBytes.F);
            }
            if (rBytes.G != lBytes.G)
            {
                return GetResult(lBytes.G, rBytes.G);
            }
            if (rBytes.H != lBytes.H)
            {
                return GetResult(lBytes.H, rBytes.H);
            }
            if (rBytes.I != lBytes.I)
            {
                return GetResult(lBytes.I, rBytes.I);
            }
            if (rBytes.J != lBytes.J)
            {
                return GetResult(lBytes.J, rBytes.J);
            }
            if (rBytes.K != lBytes.K)
            {
                return GetResult(lBytes.K, rBytes.K);
            }

            return 0;
        }

        private static GuidComponentModel Create(Guid bx)
        {
            var bytes = bx.ToByteArray();
            // ToByteArray stores the first three fields with the low byte first, so the bytes are
            // shifted back into their numeric values here; the last eight bytes are taken as
            // stored.
            var a = ((bytes[3] << 24) | (bytes[2] << 16) | (bytes[1] << 8) | bytes[0]);
            var b = (short)((bytes[5] << 8) | bytes[4]);
            var c = (short)((bytes[7] << 8) | bytes[6]);
            var d = bytes[8];
            var e = bytes[9];
            var f = bytes[10];
            var g = bytes[11];
            var h = bytes[12];
            var i = bytes[13];
            var j = bytes[14];
            var k = bytes[15];

            var model = new GuidComponentModel
                            {
                                A = a,
                                B = b,
                                C = c,
                                D = d,
                                E = e,
                                F = f,
                                G = g,
                                H = h,
                                I = i,
                                J = j,
                                K = k
                            };
            return model;
        }

        /// <summary>
        /// Called only with unequal values, so it never needs to return 0.
        /// </summary>
        private static int GetResult(uint me, uint them)
        {
            if (me < them)
            {
                return -1;
            }

            return 1;
        }
    }
}
