/*
 * Copies the rest of one stream into another through a 2048-byte buffer until Read returns zero.
 * Only the bytes each Read filled are written, and neither stream is closed.
 */
using System.IO;

namespace Common.Config
{
    public static class StreamExtension
    {
        public static void CopyTo(this Stream input, Stream output)
        {
            byte[] buffer = new byte[2048];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

    }
}
