using System;
using System.Collections.Generic;

namespace Common.MathUtils
{
    /// <summary>
    /// Poisson disk sampling (Bridson) on whole-number positions: points are spread at random over
    /// a rectangle with no two closer than the minimum distance. Seeded, so the same seed and
    /// arguments always give the same points in the same order.
    /// </summary>
    public static class UniformPoissonDiskSamplerInt
    {
        private static readonly UniformPoissonDiskSamplerInstance Sampler = new UniformPoissonDiskSamplerInstance();

        public static void SetSeed(int seed)
        {
            Sampler.SetSeed(seed);
        }

        /// <summary>
        /// Points with whole-number coordinates from topLeft (included) to lowerRight (excluded).
        /// </summary>
        public static List<CommonVector2> SampleRectangle(CommonVector2 topLeft, CommonVector2 lowerRight, float minimumDistance)
        {
            return Sampler.SampleRectangle(topLeft, lowerRight, minimumDistance);
        }
    }

    /// <summary>
    /// The sampler with its own seeded random sequence, for callers that must not share one.
    /// </summary>
    public class UniformPoissonDiskSamplerInstance
    {
        private const int DefaultPointsPerIteration = 30;

        private Random _random = new Random(0);

        public void SetSeed(int seed)
        {
            _random = new Random(seed);
        }

        /// <summary>
        /// Points with whole-number coordinates from topLeft (included) to lowerRight (excluded).
        /// </summary>
        public List<CommonVector2> SampleRectangle(CommonVector2 topLeft, CommonVector2 lowerRight, float minimumDistance)
        {
            return SampleRectangle(topLeft, lowerRight, minimumDistance, DefaultPointsPerIteration);
        }

        public List<CommonVector2> SampleRectangle(CommonVector2 topLeft, CommonVector2 lowerRight, float minimumDistance, int pointsPerIteration)
        {
            int minX = (int)Math.Ceiling(Math.Min(topLeft.x, lowerRight.x));
            int minY = (int)Math.Ceiling(Math.Min(topLeft.y, lowerRight.y));
            int maxX = (int)Math.Ceiling(Math.Max(topLeft.x, lowerRight.x)) - 1;
            int maxY = (int)Math.Ceiling(Math.Max(topLeft.y, lowerRight.y)) - 1;

            var points = new List<CommonVector2>();
            if (maxX < minX || maxY < minY)
            {
                return points;
            }

            int width = maxX - minX + 1;
            int height = maxY - minY + 1;
            // Each point sits at a whole position, so a one-unit cell holds at most one point.
            var occupied = new bool[width, height];
            var active = new List<CommonVector2>();
            int reach = (int)Math.Ceiling(minimumDistance);

            var first = new CommonVector2(minX + _random.Next(0, width), minY + _random.Next(0, height));
            Add(first, points, active, occupied, minX, minY);

            while (active.Count > 0)
            {
                int index = _random.Next(0, active.Count);
                var point = active[index];
                bool found = false;

                for (int k = 0; k < pointsPerIteration; k++)
                {
                    // Candidate in the ring from minimumDistance to twice that around the point.
                    double radius = minimumDistance * (1 + _random.NextDouble());
                    double angle = 2 * Math.PI * _random.NextDouble();
                    int x = (int)Math.Round(point.x + radius * Math.Cos(angle));
                    int y = (int)Math.Round(point.y + radius * Math.Sin(angle));

                    if (x < minX || x > maxX || y < minY || y > maxY)
                    {
                        continue;
                    }

                    if (IsFarEnough(x, y, occupied, minX, minY, width, height, reach, minimumDistance))
                    {
                        Add(new CommonVector2(x, y), points, active, occupied, minX, minY);
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    active.RemoveAt(index);
                }
            }

            return points;
        }

        private static void Add(CommonVector2 point, List<CommonVector2> points, List<CommonVector2> active, bool[,] occupied, int minX, int minY)
        {
            points.Add(point);
            active.Add(point);
            occupied[(int)point.x - minX, (int)point.y - minY] = true;
        }

        private static bool IsFarEnough(int x, int y, bool[,] occupied, int minX, int minY, int width, int height, int reach, float minimumDistance)
        {
            float minimumSquared = minimumDistance * minimumDistance;
            for (int i = Math.Max(0, x - minX - reach); i <= Math.Min(width - 1, x - minX + reach); i++)
            {
                for (int j = Math.Max(0, y - minY - reach); j <= Math.Min(height - 1, y - minY + reach); j++)
                {
                    if (!occupied[i, j])
                    {
                        continue;
                    }

                    int dx = i + minX - x;
                    int dy = j + minY - y;
                    if (dx * dx + dy * dy < minimumSquared)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
