namespace Org.BouncyCastle.Crypto.Tls
{
	/// <summary>
	/// Wrapper interface for various ways of session usage.
	/// </summary>
	public interface TlsSession
	{
		/// <returns>The session id.</returns>
		byte[] SessionID { get; }

		/// <summary>
		/// Invalidate the underlying session.
		/// </summary>
		void Invalidate();

		/// <returns>true, if the session is resumable.</returns>
		bool IsResumable { get; }

		/// <summary>
		/// Export the session parameters for later reuse.
		/// </summary>
		/// <returns>The export of the session parameters.</returns>
		SessionParameters ExportSessionParameters();
	}
}
