/*
 * Chat adapter for a finished station repair, built on the station base class with a yellow line.
 * It overrides HasMessage to return false, so neither the base constructor nor SolveValues calls
 * GetMessage, and Message stays as the base class set it.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class StationRepairFinishedPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public StationRepairFinishedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public StationRepairFinishedPushMessageAdapter(string json) : base(json)
        {
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.StationRepairFinished; } }

        /// <summary>
        /// False also skips the localization lookup for the station type.
        /// </summary>
        protected override bool HasMessage { get { return false; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Yellow;
            return displayConfig;
        }
    }
}
