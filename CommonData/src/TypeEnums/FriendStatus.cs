/*
 * Friendship states numbered 0 to 14 in declaration order.
 */
namespace CommonData.TypeEnums {
    /// <summary>
    /// Player and Target variants record which side acted.
    /// </summary>
    public enum FriendStatus
    {
        Friend,
        WaitingPlayerConfirmation,
        WaitingTargetConfirmation,
        PlayerRejected,
        TargetRejected,
        PlayerBlocked,
        TargetBlocked,
        Confirmed,
        Pending,
        IncomingInvite,
        BlockedByFriend,
        BlockedFriend,
        RejectedByFriend,
        RejectedFriend,
        OutgoingInvite,
        /// <summary>
        /// Friends and Accepted are both 0, the value of Friend, so once stored they cannot be told
        /// apart from it.
        /// </summary>
        Friends = Friend,
        Accepted = Friend,
    }
}
