using System;

namespace Org.BouncyCastle.Crypto
{
	/// <summary>
	/// Signer with message recovery.
	/// </summary>
	public interface ISignerWithRecovery: ISigner
	{
		/// <returns>true if full message recovery is possible</returns>
		bool HasFullMessage();

		/// <returns>returns a reference to what message was recovered (if any).</returns>
		/// <seealso cref="HasFullMessage()"/>
		byte[] GetRecoveredMessage();

		/// <summary>
		/// Perform an update with the recovered message before adding any other data. This must
		/// be the first update method called, and calling it will result in the signer assuming that
		/// further calls to update will include message content past what is recoverable.
		/// </summary>
		/// <param name="signature">the signature to be verified.</param>
		/// <exception cref="InvalidOperationException">if the signer has already been updated</exception>
		void UpdateWithRecoveredMessage(
			byte[] signature);
	}
}
