/*
 * Builds the chat entry for an alliance station repair that has started. The display config comes
 * from the shared station adapter base and is turned yellow with a contribute-repair button. That
 * button is switched on only when StationRepairLogic reports that the station, looked up in the
 * own-alliance cache by StationId, can be repaired.
 */
using Assets.UnityPackages.Common.Logic;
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
    public class StationRepairStartedPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public StationRepairStartedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public StationRepairStartedPushMessageAdapter(string json)
            : base(json)
        {
            // Only the JSON constructor tags the message type; the ChatMessageCommon constructor
            // leaves ChatMessageType to the base.
            ChatMessageType = ChatMessageType.AllianceBaseRepair;
        }

        protected override AlliancePushMessageType PushMessageType
        {
            get { return AlliancePushMessageType.StationRepairStarted; }
        }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig config = base.GetDisplayConfig();

            config.Color = TextColor.Yellow;
            config.ButtonType = ActionButtonType.ContributeRepair;

            OwnAllianceDataCache currentAllianceDataCache = ClientCache.AllianceCache.OwnAllianceData;
            AllianceStationCommon station = currentAllianceDataCache.GetStationById(StationId);
            // When the station cannot be repaired, ButtonActive keeps whatever value the base
            // config gave it.
            if (StationRepairLogic.CanBeRepaired(station))
            {
                config.ButtonActive = true;
            }
            return config;
        }
    }
}
