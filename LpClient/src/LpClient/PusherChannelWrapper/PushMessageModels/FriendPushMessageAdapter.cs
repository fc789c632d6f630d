/*
 * Decodes a friend-list push into a FriendPushMessage holding the friend's ID and the operation
 * type.
 */
using System;
using System.Collections.Generic;
using CommonData;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;

namespace LpClient.PusherChannelWrapper.PushMessageModels
{
    public class FriendPushMessageAdapter : ChatMessageBase
    {
        public FriendPushMessageAdapter(string json)
            : base(json)
        {
        }

        public FriendPushMessage FriendPushMessage { get; private set; }

        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            Guid friendId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "FriendId");
            // A missing OperationType gives 0. The int is narrowed to a byte before the enum cast,
            // so under default unchecked arithmetic 257 would become 1.
            FriendOperationType operationType = (FriendOperationType)((byte)DataFactoryHelper.GetDictonaryInt(parameterDictionary, "OperationType", 0));

            FriendPushMessage = new FriendPushMessage(friendId, operationType);
        }
    }

}
