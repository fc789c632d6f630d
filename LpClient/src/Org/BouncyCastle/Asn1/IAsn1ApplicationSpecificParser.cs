/*
 * Reads the contents of an ASN.1 application-specific object through ReadObject.
 */
namespace Org.BouncyCastle.Asn1
{
    public interface IAsn1ApplicationSpecificParser
        : IAsn1Convertible
    {
        IAsn1Convertible ReadObject();
    }
}
