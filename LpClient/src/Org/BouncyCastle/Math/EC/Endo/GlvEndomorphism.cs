/*
 * Adds GLV decomposition of a scalar k into BigInteger parts to an elliptic curve endomorphism.
 */
namespace Org.BouncyCastle.Math.EC.Endo
{
    public interface GlvEndomorphism : ECEndomorphism
    {
        BigInteger[] DecomposeScalar(BigInteger k);
    }
}
