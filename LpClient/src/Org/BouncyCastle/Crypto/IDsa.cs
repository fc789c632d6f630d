using Org.BouncyCastle.Math;

namespace Org.BouncyCastle.Crypto
{
	/**
	 * interface for classes implementing the DSA group of algorithms.
	 */
	public interface IDsa
	{
		/**
		 * Return the algorithm name. Usually akin to 'DSA', 'Schnorr'
		 *
		 * @return String
		 */
		string AlgorithmName { get; }
		/**
		 * initializes the signer for signing or verification.
		 *
		 * @param forSigning true if for signing, false otherwise
		 * @param param key parameters for signature generation.
		 */
		void Init(bool forSigning, ICipherParameters parameters);

		/**
		 * sign the passed in message.
		 *
		 * @param message the message to be signed
		 * @return two big integers representing the r and s values respectively.
		 */
		BigInteger[] GenerateSignature(byte[] message);

		/**
		 * 
		 * @param message the message that was supposed to have been signed
		 * @param r the r signature value
		 * @param s the s signature value
		 */
		bool VerifySignature(byte[] message, BigInteger r, BigInteger s);
	}
}
