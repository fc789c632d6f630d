/*
 * Chat adapter for a player leaving the alliance. The player action base parses the name and id
 * and fills the PlayerLeft template. The JSON constructor tags the type as
 * AlliancePlayerLeftMessage, and the line is shown in red.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class PlayerLeftPushMessageAdapter : PlayerActionPushMessageAdapter
    {
        public PlayerLeftPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public PlayerLeftPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.AlliancePlayerLeftMessage;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.PlayerLeft; } }

        /// <summary>
        /// Red here, unlike the yellow used for a kick, while the middle layout comes from the base
        /// call.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Red;
            return displayConfig;
        }
    }
}
