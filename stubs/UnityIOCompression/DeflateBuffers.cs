// Stand-in for the input window and bit-level output buffer of Unity.IO.Compression's deflater,
// which the library's CopyEncoder writes stored blocks through.
using System;

namespace Unity.IO.Compression
{
    internal class DeflateInput
    {
        public byte[] Buffer { get; set; }
        public int Count { get; set; }
        public int StartIndex { get; set; }

        public void ConsumeBytes(int n)
        {
            StartIndex += n;
            Count -= n;
        }
    }

    internal class OutputBuffer
    {
        byte[] _byteBuffer;
        int _pos;
        uint _bitBuf;
        int _bitCount;

        public void UpdateBuffer(byte[] output)
        {
            _byteBuffer = output;
            _pos = 0;
        }

        public int FreeBytes
        {
            get { return _byteBuffer.Length - _pos; }
        }

        // Bytes still needed to flush the pending bits.
        public int BitsInBuffer
        {
            get { return (_bitCount / 8) + 1; }
        }

        public void WriteUInt16(ushort value)
        {
            _byteBuffer[_pos++] = (byte)value;
            _byteBuffer[_pos++] = (byte)(value >> 8);
        }

        // Deflate packs bits from the least significant end.
        public void WriteBits(int n, uint bits)
        {
            _bitBuf |= bits << _bitCount;
            _bitCount += n;
            if (_bitCount >= 16)
            {
                _byteBuffer[_pos++] = (byte)_bitBuf;
                _byteBuffer[_pos++] = (byte)(_bitBuf >> 8);
                _bitCount -= 16;
                _bitBuf >>= 16;
            }
        }

        public void FlushBits()
        {
            while (_bitCount >= 8)
            {
                _byteBuffer[_pos++] = (byte)_bitBuf;
                _bitCount -= 8;
                _bitBuf >>= 8;
            }
            if (_bitCount > 0)
            {
                _byteBuffer[_pos++] = (byte)_bitBuf;
                _bitBuf = 0;
                _bitCount = 0;
            }
        }

        public void WriteBytes(byte[] byteArray, int offset, int count)
        {
            if (_bitCount == 0)
            {
                Array.Copy(byteArray, offset, _byteBuffer, _pos, count);
                _pos += count;
                return;
            }
            for (int i = 0; i < count; i++)
            {
                WriteBits(8, byteArray[offset + i]);
            }
        }
    }
}
