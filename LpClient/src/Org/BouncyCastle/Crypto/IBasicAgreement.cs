using System;

namespace Org.BouncyCastle.Crypto
{
	/// <summary>
	/// The basic key agreement class, that works by providing the key information.
	/// </summary>
	public interface IBasicAgreement
	{
		/// <summary>
		/// Initialize the key agreement with the key for the first party.
		/// </summary>
		/// <param name="parameters">The parameters for the agreement.</param>
		void Init(ICipherParameters parameters);

		/// <returns>The size of the field.</returns>
		int GetFieldSize();

		/// <summary>
		/// Given the public key for the second party calculate the agreement value.
		/// </summary>
		/// <param name="pubKey">The key for the second party.</param>
		/// <returns>The calculated agreement value.</returns>
		/// <exception cref="InvalidOperationException">If the agreement cannot be completed for some reason.</exception>
		Org.BouncyCastle.Math.BigInteger CalculateAgreement(ICipherParameters pubKey);
	}
}
