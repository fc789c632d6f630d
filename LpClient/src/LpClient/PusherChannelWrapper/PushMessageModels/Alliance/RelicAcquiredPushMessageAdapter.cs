/*
 * Chat adapter for a relic the alliance acquired. Parsing and text come from
 * AllianceRelicPushMessageAdapter and the RelicAcquired template. The JSON constructor tags it as
 * AllianceRelicAcquired.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class RelicAcquiredPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public RelicAcquiredPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public RelicAcquiredPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceRelicAcquired;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.RelicAcquired; } }

        /// <summary>
        /// Green on top of the base config, which keeps the middle-message layout from the base
        /// chain.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
