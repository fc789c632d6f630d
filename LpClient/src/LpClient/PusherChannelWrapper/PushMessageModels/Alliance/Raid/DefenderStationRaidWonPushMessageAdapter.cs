/*
 * Chat adapter for a station raid that the defending side won. The station base class parses the
 * name, station type and value and fills the DefenderStationRaidWon template. The line is green.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid
{
    public class DefenderStationRaidWonPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public DefenderStationRaidWonPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public DefenderStationRaidWonPushMessageAdapter(string json) : base(json)
        {
            // The chat enum member orders its words differently from the push type
            // DefenderStationRaidWon, so match the two by meaning when adding cases.
            ChatMessageType = ChatMessageType.DefenderRaidStationWon;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.DefenderStationRaidWon; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
