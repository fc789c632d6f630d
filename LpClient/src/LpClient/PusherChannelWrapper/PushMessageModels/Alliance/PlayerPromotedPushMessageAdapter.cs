/*
 * Chat adapter for a member promotion. It inherits parsing and text from
 * AlliancePlayerPromotionPushMessageAdapter and picks the PlayerPromoted template. The JSON
 * constructor tags the message as AlliancePlayerPromotedMessage, while the ChatMessageCommon
 * constructor only forwards to the base.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class PlayerPromotedPushMessageAdapter : AlliancePlayerPromotionPushMessageAdapter
    {
        public PlayerPromotedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public PlayerPromotedPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.AlliancePlayerPromotedMessage;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.PlayerPromoted; } }

        /// <summary>
        /// Green sets promotion apart from demotion, which the sibling adapter shows in red.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
