namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    /// <summary>An exponentiator for the field GF(2^128), as defined in NIST SP 800-38D.</summary>
    public interface IGcmExponentiator
    {
        /// <summary>Initialise with the element x of GF(2^128) to be exponentiated.</summary>
        /// <param name="x">a 16 byte array containing the base</param>
        void Init(byte[] x);

        /// <summary>Exponentiate the previously initialised element x.</summary>
        /// <param name="pow">the exponent</param>
        /// <param name="output">the first 16 bytes are set to x^pow in GF(2^128)</param>
        void ExponentiateX(long pow, byte[] output);
    }
}
