/*
 * Chat message for a station activation in the alliance, built on
 * AllianceStationPushMessageAdapter. Each constructor forwards to the matching base constructor
 * and then sets the chat type. The subclass supplies the push message type and overrides only the
 * display colour.
 */
using CommonData;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class ActivateStationPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public ActivateStationPushMessageAdapter(AllianceStationPushMessage pushMessage) : base(pushMessage)
        {
            // Assigned in all three constructors after the base constructor has run, so the type
            // is set whichever input form built the message.
            ChatMessageType = ChatMessageType.ActivateStation;
        }

        public ActivateStationPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
            ChatMessageType = ChatMessageType.ActivateStation;
        }

        public ActivateStationPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.ActivateStation;
        }
        
        /// <summary>
        /// Returns a constant, so the value does not depend on construction order.
        /// </summary>
        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.ActivateStation; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            // Starts from the base configuration so only the colour differs from other station
            // messages.
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
