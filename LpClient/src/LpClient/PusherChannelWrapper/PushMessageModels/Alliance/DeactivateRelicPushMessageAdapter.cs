/*
 * Chat adapter for a relic being deactivated. It reuses the relic base class for parsing and text,
 * selects the DeactivateRelic template and shows the line in yellow. Each of its three
 * constructors, including the one taking a live AllianceRelicPushMessage, tags the message as
 * ChatMessageType.DeactivateRelic after the base constructor has run.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class DeactivateRelicPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        /// <summary>
        /// On the live path the base constructor handles the push message first, and the chat type
        /// is set only after that.
        /// </summary>
        public DeactivateRelicPushMessageAdapter(AllianceRelicPushMessage pushMessage) : base(pushMessage)
        {
            ChatMessageType = ChatMessageType.DeactivateRelic;
        }

        public DeactivateRelicPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
            ChatMessageType = ChatMessageType.DeactivateRelic;
        }

        public DeactivateRelicPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.DeactivateRelic;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.DeactivateRelic; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Yellow;
            return displayConfig;
        }
    }
}
