/*
 * Chat adapter announcing the start of an alliance raid. The player action base parses the
 * player's name and id and fills the PlayerName placeholder of the AllianceRaidStarted template.
 * The JSON constructor tags the type as AllianceRaidStarted.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class RaidStartedPushMessageAdapter : PlayerActionPushMessageAdapter
    {
        public RaidStartedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public RaidStartedPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceRaidStarted;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.AllianceRaidStarted; } }

        /// <summary>
        /// Yellow on top of the base middle-message layout; no action button is configured here.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Yellow;
            return displayConfig;
        }
    }
}
