using System;
using Common.MathUtils;

namespace Common.Utilities
{
    /// <summary>
    /// The seeded IRandomGenerator. The same seed gives the same sequence, which battles and
    /// rewards rely on to come out the same on the client and the server.
    /// </summary>
    public class RandomGenerator : IRandomGenerator
    {
        private System.Random _random;

        public RandomGenerator()
            : this(0)
        {
        }

        public RandomGenerator(int seed)
        {
            Initialize(seed);
        }

        /// <summary>
        /// A generator seeded from the id, so the same id always gives the same sequence.
        /// </summary>
        public static IRandomGenerator GetNewInstance(Guid id)
        {
            return new RandomGenerator(CommonMathUtils.GetHashInt(id));
        }

        public int GetNext()
        {
            return _random.Next();
        }

        /// <summary>
        /// A value from min (included) to max (excluded).
        /// </summary>
        public int GetNext(int min, int max)
        {
            return _random.Next(min, max);
        }

        public void GetNextBytes(byte[] buffer)
        {
            _random.NextBytes(buffer);
        }

        public double GetNextDouble()
        {
            return _random.NextDouble();
        }

        public void Initialize(int seed)
        {
            _random = new System.Random(seed);
        }
    }
}
