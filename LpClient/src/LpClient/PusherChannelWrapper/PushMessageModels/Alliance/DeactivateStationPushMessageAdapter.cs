/*
 * Chat adapter for a station being deactivated, built on the station base class. The base parses
 * the name, station, type and value and composes the text from the DeactivateStation template.
 * Each of the three constructors sets ChatMessageType.DeactivateStation after the base
 * constructor, and the display keeps the base middle-message layout with a yellow line.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class DeactivateStationPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        /// <summary>
        /// The base constructor has already formed Message by this point, because HasMessage is
        /// left at its default of true.
        /// </summary>
        public DeactivateStationPushMessageAdapter(AllianceStationPushMessage pushMessage) : base(pushMessage)
        {
            ChatMessageType = ChatMessageType.DeactivateStation;
        }

        public DeactivateStationPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
            ChatMessageType = ChatMessageType.DeactivateStation;
        }

        public DeactivateStationPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.DeactivateStation;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.DeactivateStation; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Yellow;
            return displayConfig;
        }
    }
}
