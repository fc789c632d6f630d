/*
 * Chat adapter for a station raid that the attacking side lost. The station base class parses the
 * name, station type and value and fills the AttackerStationRaidLost template. The line is red.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid
{
    public class AttackerStationRaidLostPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public AttackerStationRaidLostPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public AttackerStationRaidLostPushMessageAdapter(string json) : base(json)
        {
            // The chat enum member orders its words differently from the push type
            // AttackerStationRaidLost, so match the two by meaning when adding cases.
            ChatMessageType = ChatMessageType.AttackerRaidStationLost;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.AttackerStationRaidLost; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Red;
            return displayConfig;
        }
    }
}
