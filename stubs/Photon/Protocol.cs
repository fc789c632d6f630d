// Stand-in for Photon's Protocol helpers (ExitGames.Client.Photon.Protocol): big-endian packing of
// single values into a byte buffer, as the client's custom type serializers call them.
using System;

namespace ExitGames.Client.Photon
{
    public static class Protocol
    {
        public static void Serialize(float value, byte[] target, ref int targetOffset)
        {
            var bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            Buffer.BlockCopy(bytes, 0, target, targetOffset, 4);
            targetOffset += 4;
        }

        public static void Deserialize(out float value, byte[] source, ref int offset)
        {
            var bytes = new byte[4];
            Buffer.BlockCopy(source, offset, bytes, 0, 4);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            value = BitConverter.ToSingle(bytes, 0);
            offset += 4;
        }
    }
}
