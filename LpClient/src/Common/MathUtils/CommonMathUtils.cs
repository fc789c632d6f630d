/*
 * Static helpers for seeded random draws, Guid-to-int seed hashing, clamping, non-negative modulo
 * and threshold lookup. The random helpers re-create System.Random from the seed on every call and
 * discard earlier draws, so the same seed and index give the same value each time. GetHashInt
 * turns a Guid into such a seed.
 */
using System;
using Common.Configurations;

namespace Common.MathUtils
{
    public class CommonMathUtils
    {
        public CommonMathUtils()
        {
        }

		/// <summary>
        /// 乱数からint値を得る
        /// </summary>
        /// <param name="seed">種</param>
        /// <param name="index">序列</param>
        /// <param name="min">含む</param>
        /// <param name="max">含む</param>
        public static int GetInt(int seed, int index, int min, int max)
        {
            // A fresh generator discards index minus one draws in the same range, so index 3
            // returns the third draw. Index 0 and 1 both return the first, and the cost grows with
            // index.
            var random = new System.Random(seed);
            for (var i = 0; i < index - 1; i++)
            {
                random.Next(min, max + 1);
            }

            // return 乱数
            return random.Next(min, max + 1);
        }

        public static int GetInt(Guid id, int index, int min, int max)
        {
			return GetInt(GetHashInt(id), index, min, max); 
        }

        public static float GetFloat(int seed, int index)
        {
            var random = new System.Random(seed);
            for (var i = 0; i < index - 1; i++)
            {
                random.NextDouble();
            }
            
            // return 乱数
            return (float)(random.NextDouble());
        }
        
        public static int GetHashInt(Guid id)
        {
            var bytes = id.ToByteArray();
            // Bytes 0–3 form a little-endian int and bytes 4–7 give two 16-bit halves. The
            // (ushort) cast stops the low half from sign-extending over the high one. Bytes 10 and
            // 15 are folded in at the top and bottom, and the other bytes don't affect the result.
            int hash = bytes[3] << 24 | bytes[2] << 16 | bytes[1] << 8 | bytes[0];
            var s1 = (short)(bytes[5] << 8 | bytes[4]);
            var s2 = (short)(bytes[7] << 8 | bytes[6]);
            byte x1 = bytes[10];
            byte x2 = bytes[15];
            return hash ^ (s1 << 16 | (ushort)s2) ^ (x1 << 24 | x2);
        }
        
        public static int GetHashInt(Guid id, int index)
        {
            // Offsets the seed by whole blocks of NumberOfSlotsInArea: with 10 slots, index 2 adds
            // 20, and the three-argument overload then adds index2 within that block.
            return GetHashInt(id) + index * GalaxyMapConfig.Instance.NumberOfSlotsInArea;
        }
        
        public static int GetHashInt(Guid id, int index, int index2)
        {
            return GetHashInt(id, index) + index2;
        }

        public static int Clamp(int target, int min, int max)
        {
            return Math.Max(Math.Min(target, max), min);
        }

        public static float Clamp(float target, float min, float max)
        {
            return Math.Max(Math.Min(target, max), min);
        }

        public static int Mod(int x, int m)
        {
            // C# % keeps the dividend's sign, so Mod(-3, 5) gets -3 here and returns 2.
            int r = x % m;
            return r < 0 ? r + m : r;
        }

        public static int GetIndex(float[] array, float value)
        {
            // Returns the last position whose threshold is at or below value; for [0, 10, 20] and
            // 15 that is 1. A null or empty array, or a value below every entry, gives 0.
            int index = 0;
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    if (value >= array[i])
                    {
                        index = i;
                    }
                }
            }

            return index;
        }

        public static int GetIndex(int[] array, int value)
        {
            int index = 0;
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    if (value >= array[i])
                    {
                        index = i;
                    }
                }
            }

            return index;
        }
    }
}
