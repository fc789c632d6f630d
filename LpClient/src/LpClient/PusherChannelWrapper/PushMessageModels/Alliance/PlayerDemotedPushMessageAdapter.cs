/*
 * Chat adapter for a member demotion. It inherits parsing and text from
 * AlliancePlayerPromotionPushMessageAdapter, picks the PlayerDemoted template and colours the line
 * red. The JSON constructor tags the message as AlliancePlayerDemotedMessage, while the
 * ChatMessageCommon constructor only forwards to the base.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class PlayerDemotedPushMessageAdapter : AlliancePlayerPromotionPushMessageAdapter
    {
        public PlayerDemotedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public PlayerDemotedPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.AlliancePlayerDemotedMessage;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.PlayerDemoted; } }

        /// <summary>
        /// Red sets demotion apart from promotion, which the sibling adapter shows in green.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Red;
            return displayConfig;
        }
    }
}
