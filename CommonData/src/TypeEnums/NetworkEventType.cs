/*
 * Network event kinds coded as one byte.
 */
namespace CommonData.TypeEnums {
    /// <summary>
    /// Byte-backed; 4 and 5 are unused.
    /// </summary>
    public enum NetworkEventType : byte {
        FriendEvent = 0,
        KickFromAlliance = 1,
        AllianceRoleChanged = 2,
        AllianceInvitation = 3,
        EventInvited = 6,
        /// <summary>
        /// PlayEvent counts on from EventInvited, so it is 7 and FriendsUpdate is 8.
        /// </summary>
        PlayEvent,
        FriendsUpdate,
    }
}
