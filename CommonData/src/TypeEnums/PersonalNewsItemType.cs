/*
 * Personal news item kinds; the only member, PendingFriendRequest, is 0.
 */
namespace CommonData.TypeEnums {
    public enum PersonalNewsItemType {
        PendingFriendRequest,
    }
}
