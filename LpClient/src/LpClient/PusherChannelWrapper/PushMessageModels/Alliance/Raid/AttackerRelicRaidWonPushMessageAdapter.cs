/*
 * Chat adapter for a relic raid that the attacking side won. Parsing and text come from
 * AllianceRelicPushMessageAdapter and the AttackerRelicRaidWon template. The JSON constructor tags
 * the message as ChatMessageType.AttackerRelicRaidWon.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid
{
    public class AttackerRelicRaidWonPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public AttackerRelicRaidWonPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
        }

        public AttackerRelicRaidWonPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AttackerRelicRaidWon;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.AttackerRelicRaidWon; } }

        /// <summary>
        /// Green marks the win; the matching lost adapter uses red with the same base layout.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
