/*
 * Base push message for the acting player's id and name. Both properties are write-only setters
 * into private fields, and AllianceGemDonationPushMessage extends this class.
 */
using System;

namespace CommonData.PushMessageModels
{
    public class PlayerActionPushMessage
    {
        private Guid _playerId;
        private string _name;

        public PlayerActionPushMessage(Guid playerId, string name)
        {
            PlayerId = playerId;
            Name = name;
        }

        public Guid PlayerId
        {
            set
            {
                _playerId = value;
            }
        }

        public string Name
        {
            set
            {
                _name = value;
            }
        }
    }
}
