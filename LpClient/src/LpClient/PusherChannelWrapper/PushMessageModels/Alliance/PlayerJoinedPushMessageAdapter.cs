/*
 * Chat adapter announcing that a player joined the alliance. The player action base parses the
 * name and id and fills the PlayerName placeholder of the PlayerJoined template. The JSON
 * constructor tags the type as AlliancePlayerJoinedMessage, and the line is shown in yellow in the
 * middle layout.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.Localization.StringProcessor;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;


namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class PlayerJoinedPushMessageAdapter : PlayerActionPushMessageAdapter
    {
        public PlayerJoinedPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
        }

        public PlayerJoinedPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AlliancePlayerJoinedMessage;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.PlayerJoined; } }

        /// <summary>
        /// Starts from the base config so the middle-message flag stays set.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Yellow;
            return displayConfig;
        }
    }
}
