/*
 * Protobuf message that identifies, by a single Guid, the donation to redeem.
 */
using System;
using Common.EntityCommons;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class AllianceGemDonationRedeemCommon 
    {
        [ProtoMember(1)]
        public Guid DonationId { get; set; }

    }
}
