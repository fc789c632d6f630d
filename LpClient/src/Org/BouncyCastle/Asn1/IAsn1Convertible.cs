/*
 * Common base of the ASN.1 parsers: converts to an Asn1Object.
 */
namespace Org.BouncyCastle.Asn1
{
	public interface IAsn1Convertible
	{
		Asn1Object ToAsn1Object();
	}
}
