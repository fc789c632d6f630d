/*
 * Chat adapter for a relic raid that the defending side won. Parsing and text come from
 * AllianceRelicPushMessageAdapter and the DefenderRelicRaidWon template. The JSON constructor tags
 * the message as ChatMessageType.DefenderRelicRaidWon.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid
{
    public class DefenderRelicRaidWonPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public DefenderRelicRaidWonPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
        }

        public DefenderRelicRaidWonPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.DefenderRelicRaidWon;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.DefenderRelicRaidWon; } }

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
