/*
 * Chat adapter for a player removed from the alliance. The player action base parses the name and
 * id and fills the PlayerKicked template. The JSON constructor tags the type as
 * AlliancePlayerKicked, and the line is shown in yellow.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class PlayerKickedPushMessageAdapter : PlayerActionPushMessageAdapter
    {
        public PlayerKickedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public PlayerKickedPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.AlliancePlayerKicked;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.PlayerKicked; } }

        /// <summary>
        /// Only the colour is added; the middle-message layout comes from the base call.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Yellow;
            return displayConfig;
        }
    }
}
