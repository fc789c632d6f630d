namespace Common.MathUtils
{
    /// <summary>
    /// Seeded random numbers that repeat for the same seed, so galaxy layouts come out the same on
    /// every device. Backed by System.Random's seeded algorithm, which is fixed for a given seed.
    /// </summary>
    public class Random
    {
        private System.Random _random;

        public Random()
            : this(0)
        {
        }

        public Random(int seed)
        {
            Initialize(seed);
        }

        /// <summary>
        /// Restarts the sequence from the given seed.
        /// </summary>
        public void Initialize(int seed)
        {
            _random = new System.Random(seed);
        }

        public int Next()
        {
            return _random.Next();
        }

        /// <summary>
        /// A value from min (included) to max (excluded).
        /// </summary>
        public int Next(int min, int max)
        {
            return _random.Next(min, max);
        }

        public double NextDouble()
        {
            return _random.NextDouble();
        }
    }
}
