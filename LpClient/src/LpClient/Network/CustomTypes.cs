using System;
using Common;
using CommonData;
using ExitGames.Client.Photon;
using UnityEngine;

namespace LpClient.Network
{
    /// <summary>
    /// Tells the Photon peer how to put the game's own types on the wire: every data contract of
    /// the shared CustomTypeContainer under its container code, written with the common
    /// serializer, plus Guid and Vector2 under the two highest codes, which the container never
    /// reaches.
    /// </summary>
    public static class CustomTypes
    {
        public const byte GuidCode = 255;
        public const byte Vector2Code = 254;

        private static bool _registered;

        /// <summary>
        /// Registration is process-wide, so later calls do nothing.
        /// </summary>
        public static void RegisterCustomTypesOnClient()
        {
            if (_registered)
            {
                return;
            }
            _registered = true;

            PhotonPeer.RegisterType(typeof(Guid), GuidCode, SerializationMethods.SerializeGuid, SerializationMethods.DeserializeGuid);
            PhotonPeer.RegisterType(typeof(Vector2), Vector2Code, SerializationMethods.SerializeVector2, SerializationMethods.DeserializeVector2);

            foreach (var entry in new CustomTypeContainer().CustomTypes)
            {
                Type type = entry.Value;
                PhotonPeer.RegisterType(type, entry.Key, SerializationMethods.Serialize, bytes => SerializationMethods.Deserialize(bytes, type));
            }
        }
    }
}
