namespace Org.BouncyCastle.Crypto.Tls
{
	/// <summary>Base interface for a Tls authentication credentials object.</summary>
	public interface TlsAuthentication
	{
		/// <summary>Called by the protocol handler to report the server certificate.</summary>
		/// <remarks>
		/// This method is responsible for certificate verification and validation.
		/// </remarks>
		/// <param name="serverCertificate">The server <c>Certificate</c> received.</param>
		void NotifyServerCertificate(Certificate serverCertificate);

		/// <summary>Return client credentials in response to server's certificate request.</summary>
		/// <param name="context">
		/// The <c>TlsContext</c> of the current connection.
		/// </param>
		/// <param name="certificateRequest">The server's certificate request.</param>
		/// <returns>A <c>TlsCredentials</c> object or null for no client authentication.</returns>
		TlsCredentials GetClientCredentials(TlsContext context, CertificateRequest certificateRequest);
	}
}
