/*
 * Builds the chat entry for a finished station upgrade: the base display config tinted green, with
 * no button settings of its own.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class StationUpgradeFinishedPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public StationUpgradeFinishedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public StationUpgradeFinishedPushMessageAdapter(string json)
            : base(json)
        {
            // Only the JSON path sets ChatMessageType; the ChatMessageCommon path relies on the
            // base.
            ChatMessageType = ChatMessageType.AllianceBaseUpgraded;
        }

        protected override AlliancePushMessageType PushMessageType
        {
            get { return AlliancePushMessageType.StationUpgradeFinished; }
        }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig config = base.GetDisplayConfig();

            // Button type and activation are left exactly as the base config set them.
            config.Color = TextColor.Green;
            return config;
        }
    }
}
