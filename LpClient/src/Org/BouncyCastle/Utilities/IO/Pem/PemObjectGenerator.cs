/*
 * Produces a PemObject on each call to Generate.
 */
namespace Org.BouncyCastle.Utilities.IO.Pem
{
	public interface PemObjectGenerator
	{
		PemObject Generate();
    }
}
