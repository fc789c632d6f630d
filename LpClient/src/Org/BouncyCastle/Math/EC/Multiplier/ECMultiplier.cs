/*
 * Computes the elliptic curve scalar multiple of point p by k.
 */
namespace Org.BouncyCastle.Math.EC.Multiplier
{
    public interface ECMultiplier
    {
        ECPoint Multiply(ECPoint p, BigInteger k);
    }
}
