namespace Org.BouncyCastle.Crypto.Tls
{
	/// <summary>
	/// Base interface for a client side public key encryption capability.
	/// </summary>
	public interface TlsEncryptionCredentials
		: TlsCredentials
	{
		/// <summary>
		/// Uses this side's private key to decrypt the premaster secret the peer encrypted.
		/// </summary>
		byte[] DecryptPreMasterSecret(byte[] encryptedPreMasterSecret);
	}
}
