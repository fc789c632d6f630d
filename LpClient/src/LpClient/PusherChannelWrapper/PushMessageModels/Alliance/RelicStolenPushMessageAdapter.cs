/*
 * Chat adapter for a relic taken from the alliance. Parsing and text come from
 * AllianceRelicPushMessageAdapter and the RelicStolen template. The JSON constructor tags it as
 * AllianceRelicStolen.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class RelicStolenPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public RelicStolenPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public RelicStolenPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceRelicStolen;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.RelicStolen; } }

        /// <summary>
        /// Red on top of the base config, which keeps the middle-message layout from the base
        /// chain.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Red;
            return displayConfig;
        }
    }
}
