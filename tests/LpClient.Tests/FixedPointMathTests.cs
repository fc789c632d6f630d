/*
 * Checks FInt fixed-point arithmetic with twelve fraction bits, where raw 410 stands for 410/4096.
 * The tests cover exact products and quotients, flooring toward negative infinity, float
 * conversion, products past 32 bits, and roots, trigonometry and vector length to within one raw
 * step.
 */
using Common.MathUtils.FixedPointMath;
using Xunit;

namespace LpClient.Tests
{
    public class FixedPointMathTests
    {
        [Fact]
        public void ArithmeticIsExactInTwelveFractionBitsAndConvertsBackTheSameWay()
        {
            FInt half = new FInt(0.5), three = new FInt(3);

            // 3 times 0.5 must land exactly on the raw value of 1.5, with no rounding.
            Assert.Equal(FInt.One * 3 / 2, (three * half).RawValue);
            Assert.Equal(new FInt(6), three / half);
            Assert.Equal(new FInt(1.5), three / 2);
            Assert.Equal(new FInt(0.5), new FInt(3.5) % three);
            // IntValue floors, so -1.5 becomes -2 rather than -1.
            Assert.Equal(-2, new FInt(-1.5).IntValue);
            Assert.Equal(1.25, new FInt(1.25).ToDouble());
            // 0.1 is the nearest step, 410/4096, and a sum of such steps stays exact
            Assert.Equal(410, FInt.Create(0.1f).RawValue);
            // 10 times raw 410 is 4100, slightly above one at 4096. Scaling by an integer keeps
            // the step's error without adding rounding.
            Assert.Equal(4100, (FInt.Create(0.1f) * 10).RawValue);
            // products far beyond 32 bits do not overflow
            Assert.Equal(new FInt(4000000), new FInt(2000) * new FInt(2000));
            Assert.True(new FInt(-1) < half && half <= new FInt(0.5));
        }

        [Fact]
        public void RootsAnglesAndVectorLengthsComeOutWithinOneStep()
        {
            // Used as the tolerance of one raw step in the checks below.
            FInt step = FInt.Create(1L);

            Assert.Equal(new FInt(12), FPointMath.Sqrt(new FInt(144)));
            Assert.True(FPointMath.Abs(FPointMath.Sqrt(new FInt(2)) - new FInt(1.41421356)) <= step);
            Assert.True(FPointMath.Abs(FPointMath.Sin(FPointMath.PI / 6) - new FInt(0.5)) <= step);
            Assert.True(FPointMath.Abs(FPointMath.Cos(FPointMath.PI) + new FInt(1)) <= step);
            Assert.True(FPointMath.Abs(FPointMath.Atan2(new FInt(-1), new FInt(-1)) + FPointMath.PI * 3 / 4) <= step);
            Assert.Equal(new FInt(5), new FVector(new FInt(3), new FInt(-4)).magnitude);
            // Square roots of negative values are rejected rather than approximated.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => FPointMath.Sqrt(new FInt(-1)));
        }
    }
}
