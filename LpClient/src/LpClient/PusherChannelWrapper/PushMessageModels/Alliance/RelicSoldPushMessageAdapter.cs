/*
 * Chat adapter for a relic the alliance sold. Parsing and text come from
 * AllianceRelicPushMessageAdapter and the RelicSold template. The JSON constructor tags it as
 * AllianceRelicSold.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class RelicSoldPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public RelicSoldPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public RelicSoldPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceRelicSold;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.RelicSold; } }

        /// <summary>
        /// Yellow on top of the base config, which keeps the middle-message layout from the base
        /// chain.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Yellow;
            return displayConfig;
        }
    }
}
