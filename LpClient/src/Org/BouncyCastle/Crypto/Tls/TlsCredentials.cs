namespace Org.BouncyCastle.Crypto.Tls
{
	/// <summary>
	/// Base interface for a Tls credentials object, base for any type of authentication method.
	/// </summary>
	public interface TlsCredentials
	{
		/// <summary>
		/// The certificate chain presented for these credentials.
		/// </summary>
		Certificate Certificate { get; }
	}
}
