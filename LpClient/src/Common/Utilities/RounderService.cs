using System;

namespace Common.Utilities
{
    /// <summary>
    /// Rounds reward amounts to tidy numbers: two leading digits are kept and the rest rounded
    /// to the nearest (1234 gives 1200, 56789 gives 57000). Amounts under 100 stay as they are.
    /// </summary>
    public class RounderService
    {
        private const int KeptDigits = 2;

        public int GetRoundedToNearest(int amount)
        {
            int magnitude = Math.Abs(amount);
            int step = 1;
            while (magnitude / step >= Pow10(KeptDigits))
            {
                step *= 10;
            }

            if (step == 1)
            {
                return amount;
            }

            int rounded = (magnitude + step / 2) / step * step;
            return amount < 0 ? -rounded : rounded;
        }

        private static int Pow10(int exponent)
        {
            int result = 1;
            for (int i = 0; i < exponent; i++)
            {
                result *= 10;
            }
            return result;
        }
    }
}
