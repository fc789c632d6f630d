using System;

namespace Common.Utilities
{
    /// <summary>
    /// CRC-16 (polynomial 0xA001, reflected). Gives the same checksum on every machine, unlike
    /// GetHashCode, so it can seed values both the client and the server work out.
    /// </summary>
    public class Crc16
    {
        private const ushort Polynomial = 0xA001;
        private readonly ushort[] _table = new ushort[256];

        public Crc16()
        {
            for (ushort i = 0; i < _table.Length; i++)
            {
                ushort value = 0;
                ushort temp = i;
                for (byte j = 0; j < 8; j++)
                {
                    if (((value ^ temp) & 0x0001) != 0)
                    {
                        value = (ushort)((value >> 1) ^ Polynomial);
                    }
                    else
                    {
                        value >>= 1;
                    }
                    temp >>= 1;
                }
                _table[i] = value;
            }
        }

        public int ComputeChecksum(Guid id)
        {
            return ComputeChecksum(id.ToByteArray());
        }

        public int ComputeChecksum(byte[] bytes)
        {
            ushort crc = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                byte index = (byte)(crc ^ bytes[i]);
                crc = (ushort)((crc >> 8) ^ _table[index]);
            }
            return crc;
        }
    }
}
