namespace Org.BouncyCastle.Crypto.Tls
{
	/// <summary>
	/// Base interface for an agreement credentials object.
	/// </summary>
	public interface TlsAgreementCredentials
		: TlsCredentials
	{
		/// <summary>
		/// Calculate the agreement between the passed in peer certificate and this object's
		/// private key.
		/// </summary>
		/// <param name="peerPublicKey">Public key for the peer.</param>
		/// <returns>The shared secret.</returns>
		byte[] GenerateAgreement(AsymmetricKeyParameter peerPublicKey);
	}
}
