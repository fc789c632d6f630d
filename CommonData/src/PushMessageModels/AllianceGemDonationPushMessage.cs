/*
 * Push message for an alliance gem donation. It adds a donation id and gem count to the player id
 * and name kept by PlayerActionPushMessage. The base constructor runs first, and then both added
 * values go through write-only setters into private fields.
 */
using System;

namespace CommonData.PushMessageModels
{
    public class AllianceGemDonationPushMessage : PlayerActionPushMessage
    {
        private Guid _donationId;
        private int _gemCount;

        public AllianceGemDonationPushMessage(Guid playerId, string name, Guid donationId, int gemCount)
            : base(playerId, name)
        {
            DonationId = donationId;
            GemCount = gemCount;
        }

        public Guid DonationId
        {
            set
            {
                _donationId = value;
            }
        }

        public int GemCount
        {
            set
            {
                _gemCount = value;
            }
        }
    }
}
