namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    /// <summary>
    /// Init stores the subkey. MultiplyH then overwrites x in place with the product.
    /// </summary>
    public interface IGcmMultiplier
    {
        /// <summary>
        /// Prepare to multiply by the hash subkey.
        /// </summary>
        /// <param name="H">The hash subkey.</param>
        void Init(byte[] H);

        /// <summary>
        /// Multiply by the hash subkey.
        /// </summary>
        /// <param name="x">The value to multiply by the stored hash subkey.</param>
        void MultiplyH(byte[] x);
    }
}
