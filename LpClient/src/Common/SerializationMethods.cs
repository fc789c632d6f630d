/*
 * Static wrappers that turn objects into byte arrays and back through one shared CommonSerializer.
 * Paired helpers for Guid and Vector2 take and return plain objects with a fixed byte layout,
 * writing Vector2 through the Photon protocol.
 */
using System;
using System.IO;
using ProtoBuf.Meta;
using UnityEngine;

namespace Common
{
    public class SerializationMethods
    {
        /// <summary>
        /// One serializer instance is shared by every call in this class.
        /// </summary>
        private static readonly CommonSerializer Serializer = new CommonSerializer();

        public static byte[] Serialize(object o)
        {
            using (var ms = new MemoryStream())
            {
                Serializer.Serialize(ms, o);
                return ms.ToArray();
            }
        }

        public static object Deserialize(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            {
                return Serializer.Deserialize(ms, null, typeof(object));
            }
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            {
                // The result is cast to T, which throws InvalidCastException if the stream holds
                // something else.
                return (T) Serializer.Deserialize(ms, null, typeof(T));
            }
        }

        public static object Deserialize(byte[] bytes, Type t)
        {
            using (var ms = new MemoryStream(bytes))
            {
                return Serializer.Deserialize(ms, null, t);
            }
        }

        public static byte[] SerializeGuid(object customobject)
        {
            // The unboxing cast throws if the argument is not a Guid. ToByteArray yields 16 bytes.
            var guid = (Guid) customobject;
            return guid.ToByteArray();
        }

        public static object DeserializeGuid(byte[] bytes)
        {
            // The Guid constructor throws unless the array is exactly 16 bytes long.
            var guid = new Guid(bytes);
            return guid;
        }


        public static byte[] SerializeVector2(object customobject)
        {
            var vo = (Vector2) customobject;
            // The buffer holds two four-byte floats. Each write advances index, so x is written
            // first and y follows.
            var bytes = new byte[2 * 4];
            var index = 0;

            ExitGames.Client.Photon.Protocol.Serialize(vo.x, bytes, ref index);
            ExitGames.Client.Photon.Protocol.Serialize(vo.y, bytes, ref index);

            return bytes;
        }

        public static object DeserializeVector2(byte[] bytes)
        {
            var vo = new Vector2();
            var index = 0;

            // Reads x then y, the same order in which SerializeVector2 writes them.
            ExitGames.Client.Photon.Protocol.Deserialize(out vo.x, bytes, ref index);
            ExitGames.Client.Photon.Protocol.Deserialize(out vo.y, bytes, ref index);

            return vo;
        }
    }
}
