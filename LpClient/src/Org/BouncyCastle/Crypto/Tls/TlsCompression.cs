/*
 * Returns a stream for compressing or decompressing, built from the stream passed in.
 */
using System.IO;

namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsCompression
    {
        System.IO.Stream Compress(System.IO.Stream output);
        System.IO.Stream Decompress(System.IO.Stream output);
    }
}
