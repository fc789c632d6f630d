/*
 * Friend list contract that exposes the current friends and events for fetches, removals, updates
 * and friend operations. FriendsFetched passes only a count and FriendRemoved only the removed
 * friend's id, so subscribers that need details must read CurrentFriends.
 */
using CommonData.TypeEnums;

namespace LpClient.ChatSystem.FriendList
{
    public delegate void FriendRemovedEventHandler(System.Guid id);
    public delegate void FriendsFetchedEventHandler(int length);
    public delegate void FriendEventHandler();
    public delegate void FriendEvent(FriendOperationType friendOperationType);

    public interface IFriendList
    {
        event FriendEvent OnFriendOperation;
        event FriendRemovedEventHandler FriendRemoved;
        event FriendsFetchedEventHandler FriendsFetched;
        event FriendEventHandler OnFriendsUpdated;
        Friend[] CurrentFriends { get; }
    }
}
