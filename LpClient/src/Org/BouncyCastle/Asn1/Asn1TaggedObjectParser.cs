/*
 * Exposes a tagged ASN.1 object's tag number and a parser for its contents, given the tag and
 * explicit or implicit tagging.
 */
namespace Org.BouncyCastle.Asn1
{
    public interface Asn1TaggedObjectParser
		: IAsn1Convertible
    {
		int TagNo { get; }

        IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
    }
}
