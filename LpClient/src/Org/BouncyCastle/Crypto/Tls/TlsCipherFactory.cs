namespace Org.BouncyCastle.Crypto.Tls
{
	/// <summary>
	/// Created for each connection to allow for specific configuration of ciphers.
	/// </summary>
	public interface TlsCipherFactory
	{
		/// <summary>
		/// The two ints are TLS EncryptionAlgorithm and MacAlgorithm codes.
		/// </summary>
		TlsCipher CreateCipher(TlsContext context, int encryptionAlgorithm, int macAlgorithm);
	}
}
