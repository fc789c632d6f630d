/*
 * Alliance chat channel keyed by alliance id; its push channel name comes from
 * PusherChannelResolver, and it reports that its messages persist. The constructor routes the push
 * channel's message event to AddMessage and, if the channel is not already initialized, calls
 * HandleChannelSubscribed now or on subscription. AddMessage drops gem donation messages older
 * than the player's join time. When the player is the donor, the message is rewritten with
 * UseMessageToSelf and the donated amount multiplied by the member count.
 */
using System;
using Common.Logic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.PusherChannelWrapper.PushChannel;
using PushMessageModels = LpClient.PusherChannelWrapper.PushMessageModels;

namespace LpClient.ChatSystem.ChatChannels
{
    public class AllianceChatChannel : ChatChannel
    {
        private readonly Guid _allianceId;
        public AllianceChatChannel(ChatPushChannel chatPushChannel, Guid allianceId, bool isInitialized, ChatMessageCommon[] chatMessages = null) : base(chatPushChannel)
        {
            _allianceId = allianceId;
            // With isInitialized true, HandleChannelSubscribed is neither called nor attached.
            if (isInitialized == false)
            {
                // If the push channel is already subscribed, the handler runs immediately instead
                // of waiting for the event.
                if (chatPushChannel.IsSubscribed)
                {
                    HandleChannelSubscribed();
                }
                else
                {
                    chatPushChannel.OnChannelSubscribed += HandleChannelSubscribed;
                }
            }
            chatPushChannel.OnChatMessageEvent += this.AddMessage;
            Init(chatMessages);
        }

        public override string ChannelName
        {
            get
            {
                return PusherChannelResolver.GetAllianceChatChannelName(_allianceId);
            }
        }

        public override Guid TargetId
        {
            get { return _allianceId; }
        }

        protected override bool ShouldPersist
        {
            get { return true; }
        }

        public override void AddMessage(ChatMessageBase chatMessage)
        {
            if (chatMessage.ChatMessageType == ChatMessageType.AllianceGemDonation)
            {
                // Donations stamped before MemberJoinedTime return here and never reach the base
                // AddMessage.
                if (chatMessage.Timestamp < ClientCache.AllianceCache.OwnAllianceData.OwnAllianceMember.MemberJoinedTime)
                {
                    return;
                }

                if (ClientCache.OwnPlayer.Id == chatMessage.PlayerId)
                {
                    // The as cast requires AllianceGemDonation messages to be
                    // AllianceGemDonationPushMessageAdapter instances.
                    var allianceGemDonationMessage = chatMessage as PushMessageModels.Alliance.AllianceGemDonationPushMessageAdapter;
                    int donatedAmount = allianceGemDonationMessage.GemCount;
                    if (ClientCache.AllianceCache.OwnAllianceData.Members != null)
                    {
                        // Example: donating 2 gems in a 5-member alliance passes 10 to
                        // UseMessageToSelf. When Members is null, the message is added unchanged.
                        int numberOfMembers = ClientCache.AllianceCache.OwnAllianceData.Members.Length;
                        allianceGemDonationMessage.UseMessageToSelf(donatedAmount * numberOfMembers);
                    }
                }
            }

            base.AddMessage(chatMessage);
        }




    }
}
