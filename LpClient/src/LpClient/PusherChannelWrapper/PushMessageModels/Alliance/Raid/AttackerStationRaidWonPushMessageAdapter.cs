/*
 * Chat adapter for a station raid that the attacking side won. The station base class parses the
 * name, station type and value and fills the AttackerStationRaidWon template. The line is green.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid
{
    public class AttackerStationRaidWonPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public AttackerStationRaidWonPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public AttackerStationRaidWonPushMessageAdapter(string json) : base(json)
        {
            // The chat enum member orders its words differently from the push type
            // AttackerStationRaidWon, so match the two by meaning when adding cases.
            ChatMessageType = ChatMessageType.AttackerRaidStationWon;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.AttackerStationRaidWon; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
