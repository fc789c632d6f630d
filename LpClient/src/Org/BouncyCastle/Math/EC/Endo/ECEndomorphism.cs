namespace Org.BouncyCastle.Math.EC.Endo
{
    /// <summary>
    /// Base of GlvEndomorphism. It is a curve map that can speed up scalar multiplication, but only
    /// when its point map is efficient.
    /// </summary>
    public interface ECEndomorphism
    {
        ECPointMap PointMap { get; }

        /**
         * If the endomorphism supports an efficient {@link #getPointMap()}, this method must return true.
         * 
         * Otherwise it is free to return either true or false.
         * 
         * If this method returns false, the implementation may be deliberately inefficient so it can be
         * detected. EC maths implementations that choose to make use of the endomorphism should first probe
         * {@link #hasEfficientPointMap()} and switch to default implementations where the endomorphism does not
         * support this method efficiently.
         * 
         * @return {@code true} if {@link #getPointMap()} will return an efficient implementation,
         *         {@code false} otherwise.
         */
        bool HasEfficientPointMap  { get; }
    }
}
