/*
 * Push message giving a friend's id and a FriendOperationType, both fixed at construction.
 */
using CommonData.TypeEnums;
using System;

namespace CommonData.PushMessageModels
{
    public class FriendPushMessage
    {
        public FriendPushMessage(Guid friendId, FriendOperationType operationType)
        {
            FriendId = friendId;
            OperationType = operationType;
        }

        public Guid FriendId { get; private set; }
        public FriendOperationType OperationType { get; private set; }
    }
}
