/*
 * Keeps one shared Random, rebuilt from a new seed whenever seed is assigned.
 */
using System;

namespace Common.MathUtils {

    public static class RandomHelper {

        private static int _seed = 0;

        public static Random Random = new Random(_seed);

        /// <summary>
        /// Code that kept the old Random instance does not see the reseed.
        /// </summary>
        public static int seed { set { _seed = value; Random = new Random(_seed); } }
    }
}
