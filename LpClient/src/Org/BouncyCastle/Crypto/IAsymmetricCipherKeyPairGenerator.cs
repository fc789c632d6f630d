/*
 * Generates asymmetric key pairs: Init takes key generation parameters, and GenerateKeyPair then
 * returns a pair.
 */
namespace Org.BouncyCastle.Crypto
{
	public interface IAsymmetricCipherKeyPairGenerator
	{
		void Init(KeyGenerationParameters parameters);
		AsymmetricCipherKeyPair GenerateKeyPair();
	}
}
