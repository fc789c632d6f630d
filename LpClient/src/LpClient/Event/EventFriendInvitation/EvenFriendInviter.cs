/*
 * Builds the list of friends that can be invited to one event and records invitations. The list is
 * a snapshot taken in the constructor. It holds only friends whose status is `Friends`, each
 * flagged as invited if the event's invite cache already has their id. Searches filter that
 * snapshot by name prefix, and inviting updates both the snapshot entry and the shared invite
 * cache.
 */
using System;
using System.Linq;
using LpClient.ChatSystem.FriendList;

namespace LpClient.Event.EventFriendInvitation
{
    public class EvenFriendInviter: IEvenFriendInviter
    {
        private readonly EventInvitation[] _eventInvitations;
        private readonly EventInviteCache _inviteCache;

        public EvenFriendInviter(IFriendList friendList, EventInviteCache inviteCache)
        {
            _eventInvitations =
                friendList.CurrentFriends.Where(f => f.Status.HasValue && f.Status.Value == CommonData.TypeEnums.FriendStatus.Friends)
                    .Select(
                        f => new EventInvitation(f.Id, f.Name, inviteCache.IsAlreadyInvited(f.Id)))
                    .ToArray();
            _inviteCache = inviteCache;
        }

        /// <summary>
        /// The filter ignores case by lowering both sides. An empty filter returns the whole
        /// snapshot array itself, not a copy.
        /// </summary>
        public EventInvitation[] GetFriends(string startingWith = "")
        {
            if (string.IsNullOrEmpty(startingWith))
            {
                return _eventInvitations;
            }

            startingWith = startingWith.ToLower();

            return _eventInvitations.Where(f => f.Name.ToLower().StartsWith(startingWith)).ToArray();
        }

        public EventInvitation[] InviteFriend(Guid friendId)
        {
            // `First` throws when the id is not in the snapshot, e.g. a friend added after
            // construction.
            EventInvitation invitation = _eventInvitations.First(e => e.FriendId == friendId);
            invitation.Invite();
            _inviteCache.Add(friendId);

            return _eventInvitations;
        }
    }
}
