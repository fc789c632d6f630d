/*
 * Writes deflate stored blocks, which carry bytes uncompressed. GetBlock writes the header, pads
 * to a whole byte and writes the length and its complement. It then copies that many bytes from
 * the DeflateInput and consumes them from the input.
 */
using System;

namespace Unity.IO.Compression
{
    internal class CopyEncoder
    {
        private const int PaddingSize = 5;
        private const int MaxUncompressedBlockSize = 65536;
        

        public CopyEncoder()
        {
        }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int count = 0;

            if (input != null)
            {
                // The count is capped at 65531, which fits the 16-bit length. For example, 100000
                // waiting bytes with enough output room give a 65531-byte block, and a null input
                // gives an empty block.
                count = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
                if (count > (MaxUncompressedBlockSize - 5))
                {
                    count = MaxUncompressedBlockSize - 5;
                }
            }

            if (isFinal)
            {
                // The three bits hold the final-block flag in the lowest bit and a zero block
                // type, which marks a stored block.
                output.WriteBits(3, 1);
            }
            else
            {
                output.WriteBits(3, 0);
            }

            output.FlushBits();

            this.WriteLenNLen((ushort)count, output);
            if (input != null && (count > 0))
            {
                output.WriteBytes(input.Buffer, input.StartIndex, count);
                input.ConsumeBytes(count);
            }
        }

        private void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            ushort complement = (ushort)~len;
            output.WriteUInt16(complement);
        }
    }
}
