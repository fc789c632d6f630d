using System.IO;
using System.IO.Compression;

namespace Assets.UnityPackages.Common.Utilities
{
    /// <summary>
    /// Gzip packing of configuration files, downloads and log uploads.
    /// </summary>
    public static class GzipCompressor
    {
        public static byte[] Compress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        public static byte[] Decompress(byte[] compressed)
        {
            using (var stream = DecompressToStream(compressed))
            using (var output = new MemoryStream())
            {
                stream.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// A stream that unpacks while it is read. The caller disposes it.
        /// </summary>
        public static Stream DecompressToStream(byte[] compressed)
        {
            return new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress);
        }
    }
}
