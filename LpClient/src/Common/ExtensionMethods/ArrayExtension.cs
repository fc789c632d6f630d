/*
 * Array lookup that clamps the index into range instead of throwing.
 */
using Common.MathUtils;

namespace Common.ExtensionMethods
{
    public static class ArrayExtension
    {
        public static T GetElement<T>(this T[] ra, int i)
        {
            if (ra != null)
            {
                // For example, index -3 reads element 0, and index 10 on a length-4 array reads
                // element 3.
                return ra[CommonMathUtils.Clamp(i, 0, ra.Length - 1)];
            }

            // A null array gives default(T).
            return default(T);
        }
    }
}
