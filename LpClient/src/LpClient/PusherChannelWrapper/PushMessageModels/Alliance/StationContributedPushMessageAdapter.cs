/*
 * Chat adapter for a contribution to an alliance station. The station base class parses it and
 * fills SubjectName, StationName and Value in the StationContributed template. The JSON
 * constructor tags it as AllianceStationContributed, and the line is green.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class StationContributedPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public StationContributedPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public StationContributedPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceStationContributed;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.StationContributed; } }

        /// <summary>
        /// Returning true makes both the live constructor and SolveValues build Message through
        /// GetMessage.
        /// </summary>
        protected override bool HasMessage { get { return true; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
