/*
 * Friend operations stored as a byte, 0 to 5; the second set of names aliases these six in the
 * same order.
 */
namespace CommonData.TypeEnums {
    public enum FriendOperationType : byte {
        Invite = 0,
        Accept = 1,
        Reject = 2,
        Block = 3,
        Cancel = 4,
        Remove = 5,
        NewInvite = Invite,
        AcceptInvite = Accept,
        RejectInvite = Reject,
        BlockPlayer = Block,
        AbortInvite = Cancel,
        RemoveFriend = Remove,
    }
}
