/*
 * Chat adapter for a relic raid that the defending side lost. Parsing and text come from
 * AllianceRelicPushMessageAdapter and the DefenderRelicRaidLost template. The JSON constructor
 * tags the message as ChatMessageType.DefenderRelicRaidLost.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid
{
    public class DefenderRelicRaidLostPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public DefenderRelicRaidLostPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
        }

        public DefenderRelicRaidLostPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.DefenderRelicRaidLost;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.DefenderRelicRaidLost; } }

        /// <summary>
        /// Red marks the loss; the matching won adapter uses green with the same base layout.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Red;
            return displayConfig;
        }
    }
}
