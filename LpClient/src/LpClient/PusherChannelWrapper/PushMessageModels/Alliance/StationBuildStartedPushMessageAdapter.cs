/*
 * Chat adapter for the start of a station build, shown in yellow with a Donate button. The text
 * comes from the station base class and the StationBuildStarted template. GetDisplayConfig checks
 * the station in the client's own alliance cache and enables the button while that station is
 * upgrading.
 */
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using Common.Enum;
using LpClient.Alliance;
using LpClient.ChatSystem;
using LpClient.GameEvents;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class StationBuildStartedPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public StationBuildStartedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public StationBuildStartedPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceStationBuildStarted;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.StationBuildStarted; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Yellow;
            displayConfig.ButtonType = ActionButtonType.Donate;

            OwnAllianceDataCache allianceDataCache = ClientCache.AllianceCache.OwnAllianceData;
            AllianceStationCommon station = allianceDataCache.GetStationById(StationId);
            // The null check runs first and short-circuits for a station missing from the cache.
            // In that case, or when the station is not upgrading, ButtonActive stays as the base
            // config left it and is never set to false here.
            if (station != null && station.IsUpgrading)
            {
                displayConfig.ButtonActive = true;
            }
            
            return displayConfig;
        }
    }
}
