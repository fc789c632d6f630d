/*
 * Holds one friend's row in the invite list: id, display name, and whether an invite is already
 * recorded.
 */
using System;

namespace LpClient.Event.EventFriendInvitation
{
    public class EventInvitation
    {
        public EventInvitation(Guid friendId, string name, bool isInvited)
        {
            FriendId = friendId;
            Name = name;
            IsInvited = isInvited;
        }

        public Guid FriendId { get; private set; }
        public bool IsInvited { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// One-way: nothing resets the flag after an invite.
        /// </summary>
        public void Invite()
        {
            IsInvited = true;
        }
    }
}
