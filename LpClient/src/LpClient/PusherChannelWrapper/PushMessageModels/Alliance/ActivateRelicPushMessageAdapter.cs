/*
 * Chat message for a relic activation in the alliance. The three constructors forward to the
 * matching base constructors, then set the chat type. The localization key and the green colour
 * are supplied through overrides of the base class's hooks.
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
    public class ActivateRelicPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public ActivateRelicPushMessageAdapter(AllianceRelicPushMessage pushMessage) : base(pushMessage)
        {
            // Set after the base constructor, so it holds by the time any caller can read the
            // object.
            ChatMessageType = ChatMessageType.ActivateRelic;
        }

        public ActivateRelicPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
            ChatMessageType = ChatMessageType.ActivateRelic;
        }

        public ActivateRelicPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.ActivateRelic;
        }

        /// <summary>
        /// A constant override, so it returns the right key even when read during the base
        /// constructor's call to GetMessage.
        /// </summary>
        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.ActivateRelic; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            // Only the colour is changed; the other settings, such as the middle-message layout,
            // come from the base.
            displayConfig.Color = TextColor.Green;
            return displayConfig;
        }
    }
}
