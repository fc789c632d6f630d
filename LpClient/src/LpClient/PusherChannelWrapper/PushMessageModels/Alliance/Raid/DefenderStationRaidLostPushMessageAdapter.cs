/*
 * Chat adapter for a station raid that the defending side lost. The station base class parses the
 * name, station type and value and fills the DefenderStationRaidLost template. Besides colouring
 * the line red, its display config turns on ShowAlliancePointLost, which none of the other raid
 * outcome adapters here set.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid
{
    public class DefenderStationRaidLostPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public DefenderStationRaidLostPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public DefenderStationRaidLostPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.DefenderRaidStationLost;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.DefenderStationRaidLost; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Red;
            // Set on top of the base config, so the middle-message layout and this flag apply
            // together.
            displayConfig.ShowAlliancePointLost = true;
            return displayConfig;
        }
    }
}
