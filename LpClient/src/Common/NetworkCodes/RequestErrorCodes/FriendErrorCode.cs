/*
 * Friend request failure reasons, telling apart whose friend list is full.
 */
namespace Common.NetworkCodes.RequestErrorCodes
{
    public enum FriendErrorCode
    {
        NotSpesified = 0,
        OwnFriendlistFull = 1,
        TargetFriendlistFull = 2
    }
}
