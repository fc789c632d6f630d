using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;

namespace LpClient.BinaryPatcher
{
    /// <summary>
    /// Applies a bsdiff ("BSDIFF40") patch to an old file to produce the new one. The patch holds
    /// a 32-byte header (magic, compressed control block length, compressed diff block length, new
    /// file size) and three bzip2 blocks: control triples, diff bytes added to old bytes, and extra
    /// bytes copied as they are. The patch is opened once per block, hence the stream factory.
    /// </summary>
    public static class BinaryPatchUtility
    {
        private const long Magic = 0x3034464649445342; // "BSDIFF40" read as a little-endian long
        private const int HeaderSize = 32;
        private const int ChunkSize = 1024 * 1024;

        /// <summary>
        /// True when the new file size recorded in the patch equals the given length.
        /// </summary>
        public static bool IsSizeMatch(long length, Func<Stream> openPatchStream)
        {
            using (Stream patch = openPatchStream())
            {
                long controlLength, diffLength, newSize;
                ReadHeader(patch, out controlLength, out diffLength, out newSize);
                return newSize == length;
            }
        }

        /// <summary>
        /// Writes the patched file to output, yielding after each chunk of up to one megabyte so
        /// the caller's frame loop keeps running; progress goes from 0 to 1, then onDone runs.
        /// </summary>
        public static IEnumerator ApplyCoroutine(Stream input, Func<Stream> openPatchStream, Stream output,
            Action<float> onProgress, Action onDone)
        {
            long controlLength, diffLength, newSize;
            using (Stream header = openPatchStream())
            {
                ReadHeader(header, out controlLength, out diffLength, out newSize);
            }

            using (Stream controlStream = OpenBlock(openPatchStream, HeaderSize))
            using (Stream diffStream = OpenBlock(openPatchStream, HeaderSize + controlLength))
            using (Stream extraStream = OpenBlock(openPatchStream, HeaderSize + controlLength + diffLength))
            {
                var control = new long[3];
                var buffer = new byte[8];
                var newData = new byte[ChunkSize];
                var oldData = new byte[ChunkSize];
                long oldPosition = 0;
                long newPosition = 0;

                while (newPosition < newSize)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        ReadExactly(controlStream, buffer, 8);
                        control[i] = ReadOffset(buffer, 0);
                    }

                    if (control[0] < 0 || control[1] < 0 || newPosition + control[0] + control[1] > newSize)
                    {
                        throw new InvalidOperationException("Corrupt patch");
                    }

                    // Diff bytes are added to the old bytes at the same offset.
                    long addLength = control[0];
                    while (addLength > 0)
                    {
                        int count = (int) Math.Min(addLength, ChunkSize);
                        ReadExactly(diffStream, newData, count);

                        int oldAvailable = (int) Math.Max(0, Math.Min(count, input.Length - oldPosition));
                        if (oldPosition >= 0 && oldAvailable > 0)
                        {
                            input.Position = oldPosition;
                            ReadExactly(input, oldData, oldAvailable);
                            for (int i = 0; i < oldAvailable; i++)
                            {
                                newData[i] += oldData[i];
                            }
                        }

                        output.Write(newData, 0, count);
                        newPosition += count;
                        oldPosition += count;
                        addLength -= count;

                        ReportProgress(onProgress, newPosition, newSize);
                        yield return null;
                    }

                    // Extra bytes are copied as they are.
                    long copyLength = control[1];
                    while (copyLength > 0)
                    {
                        int count = (int) Math.Min(copyLength, ChunkSize);
                        ReadExactly(extraStream, newData, count);
                        output.Write(newData, 0, count);
                        newPosition += count;
                        copyLength -= count;

                        ReportProgress(onProgress, newPosition, newSize);
                        yield return null;
                    }

                    oldPosition += control[2];
                }
            }

            output.Flush();
            ReportProgress(onProgress, newSize, newSize);
            if (onDone != null)
            {
                onDone();
            }
        }

        private static void ReportProgress(Action<float> onProgress, long position, long size)
        {
            if (onProgress != null)
            {
                onProgress(size == 0 ? 1f : (float) position / size);
            }
        }

        private static void ReadHeader(Stream patch, out long controlLength, out long diffLength, out long newSize)
        {
            var header = new byte[HeaderSize];
            ReadExactly(patch, header, HeaderSize);

            if (BitConverter.ToInt64(header, 0) != Magic)
            {
                throw new InvalidOperationException("Patch file is not a BSDIFF40 patch");
            }

            controlLength = ReadOffset(header, 8);
            diffLength = ReadOffset(header, 16);
            newSize = ReadOffset(header, 24);
            if (controlLength < 0 || diffLength < 0 || newSize < 0)
            {
                throw new InvalidOperationException("Corrupt patch header");
            }
        }

        private static Stream OpenBlock(Func<Stream> openPatchStream, long offset)
        {
            Stream patch = openPatchStream();
            patch.Seek(offset, SeekOrigin.Begin);
            return new BZip2InputStream(patch);
        }

        /// <summary>
        /// bsdiff stores offsets as sign and magnitude: the top bit of the last byte is the sign.
        /// </summary>
        private static long ReadOffset(byte[] buffer, int offset)
        {
            long value = buffer[offset + 7] & 0x7F;
            for (int i = 6; i >= 0; i--)
            {
                value = value * 256 + buffer[offset + i];
            }

            return (buffer[offset + 7] & 0x80) != 0 ? -value : value;
        }

        private static void ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int bytes = stream.Read(buffer, read, count - read);
                if (bytes == 0)
                {
                    throw new EndOfStreamException("Patch or input ended early");
                }
                read += bytes;
            }
        }
    }
}
