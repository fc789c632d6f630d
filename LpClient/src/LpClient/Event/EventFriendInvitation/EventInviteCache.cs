/*
 * Records which player ids have been invited to one event.
 */
using System;
using System.Collections.Generic;

namespace LpClient.Event.EventFriendInvitation
{
    public class EventInviteCache
    {
        /// <summary>
        /// A set, so adding the same player twice leaves one entry.
        /// </summary>
        private readonly HashSet<Guid> _invitedFriends = new HashSet<Guid>();

        public EventInviteCache(Guid eventId)
        {
            EventId = eventId;
        }

        public Guid EventId { get; private set; }

        public bool IsAlreadyInvited(Guid playerId)
        {
            return _invitedFriends.Contains(playerId);
        }

        public void Add(Guid playerId)
        {
            // Adding an id already present changes nothing.
            _invitedFriends.Add(playerId);
        }
    }
}
