/*
 * Lists friends for event invitation, optionally by name prefix, and invites one by id; both
 * return arrays.
 */
using System;

namespace LpClient.Event.EventFriendInvitation
{
    public interface IEvenFriendInviter
    {
        EventInvitation[] GetFriends(string startingWith = "");
        EventInvitation[] InviteFriend(Guid friendId);
    }
}
