/*
 * Chat adapter for a finished station build. The station base class parses the name, station type
 * and value and fills the StationBuildFinished template. The JSON constructor tags it as
 * AllianceStationBuildFinished.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class StationBuildFinishedPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public StationBuildFinishedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public StationBuildFinishedPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceStationBuildFinished;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.StationBuildFinished; } }

        /// <summary>
        /// Green on top of the base config; unlike the build-started adapter, no Donate button is
        /// added.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
