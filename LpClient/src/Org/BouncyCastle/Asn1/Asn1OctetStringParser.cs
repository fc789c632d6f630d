/*
 * Streams the contents of an ASN.1 octet string, and converts to an ASN.1 object.
 */
namespace Org.BouncyCastle.Asn1
{
    public interface Asn1OctetStringParser
		: IAsn1Convertible
    {
        System.IO.Stream GetOctetStream();
    }
}
