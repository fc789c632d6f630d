/*
 * Chat adapter for a relic raid that the attacking side lost. Parsing and text come from
 * AllianceRelicPushMessageAdapter and the AttackerRelicRaidLost template. The JSON constructor
 * tags the message as ChatMessageType.AttackerRelicRaidLost.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid
{
    public class AttackerRelicRaidLostPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public AttackerRelicRaidLostPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
        }

        public AttackerRelicRaidLostPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AttackerRelicRaidLost;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.AttackerRelicRaidLost; } }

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
