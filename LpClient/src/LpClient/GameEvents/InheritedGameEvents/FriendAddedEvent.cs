/*
 * Wraps one Friend in a public field assigned by the constructor.
 */
using LpClient.ChatSystem.FriendList;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class FriendAddedEvent:GameEvent
    {
        public FriendAddedEvent(Friend friend)
        {
            Friend = friend;
        }

        public Friend Friend;
    }
}
