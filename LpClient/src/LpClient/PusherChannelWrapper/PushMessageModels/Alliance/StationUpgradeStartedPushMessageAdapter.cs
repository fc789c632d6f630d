/*
 * Builds the chat entry for a station upgrade in progress: yellow text with a donate button whose
 * state follows the cached station.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using Common.Enum;
using LpClient.Alliance;
using LpClient.ChatSystem;
using LpClient.GameEvents;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class StationUpgradeStartedPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public StationUpgradeStartedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public StationUpgradeStartedPushMessageAdapter(string json)
            : base(json)
        {
            // Set here only; the ChatMessageCommon constructor relies on the base for the message
            // type.
            ChatMessageType = ChatMessageType.AllianceBaseUpgrading;
        }

        protected override AlliancePushMessageType PushMessageType
        {
            get { return AlliancePushMessageType.StationUpgradeStarted; }
        }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig config = base.GetDisplayConfig();

            config.Color = TextColor.Yellow;
            config.ButtonType = ActionButtonType.Donate;
            // The station is read from the own-alliance cache each time the config is requested,
            // so the button reflects the current cache and not the state when the push arrived.
            OwnAllianceDataCache currentAllianceDataCache = ClientCache.AllianceCache.OwnAllianceData;
            AllianceStationCommon station = currentAllianceDataCache.GetStationById(StationId);
            // Donating is offered only while the station is still upgrading; after that the same
            // message shows an inactive button.
            config.ButtonActive = station.IsUpgrading;
            return config;
        }
    }
}
