/*
 * Carries the values sent for a Game Center identity check (player id, public key URL, timestamp,
 * salt and signature) under protobuf tags 1 to 5. No check is done here.
 */
using System;
using ProtoBuf;

namespace CommonData
{
    [Serializable]
    [ProtoContract]
    public class GameCenterVerificationCommon
    {
        [ProtoMember(1)]
        public string GameCenterId { get; set; }

        [ProtoMember(2)]
        public string PublicKeyUrl { get; set; }

        [ProtoMember(3)]
        public long Timestamp { get; set; }

        [ProtoMember(4)]
        public string Salt { get; set; }

        [ProtoMember(5)]
        public string Signature { get; set; }

        /// <summary>
        /// Parameterless constructor for serializers that create the object first and then set its
        /// properties.
        /// </summary>
        public GameCenterVerificationCommon()
        {
            //Left blank
        }

        /// <summary>
        /// Sets all five values in one call, unchecked.
        /// </summary>
        public GameCenterVerificationCommon(string gameCenterId, string publicKeyUrl, long timestamp,
                                             string salt, string signature)
        {
            GameCenterId = gameCenterId;
            PublicKeyUrl = publicKeyUrl;
            Timestamp = timestamp;
            Salt = salt;
            Signature = signature;
        }
    }
}
