/*
 * Chat message inviting alliance members to an event. After the base event-invite parsing, the
 * message text is rebuilt from the inviter's name and the localized event sub-type name. The
 * display shows a yellow middle message, and its button is enabled only while the cached event
 * exists and is not done.
 */
using Common.Localization;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Localization.StringProcessor;
using System.Collections.Generic;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class AllianceEventInvitePushMessageAdapter : EventInvitePushMessageAdapter
    {
        public AllianceEventInvitePushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon) { }

        /// <summary>
        /// Only this constructor sets ChatMessageType; the ChatMessageCommon constructor leaves it
        /// to the base class.
        /// </summary>
        public AllianceEventInvitePushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceEventInvite;
        }

        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            // The base parsing runs first, and Message is then assigned here, after that call,
            // from Name and EventInvite.EventSubType.
            base.SolveValues(parameterDictionary);
            EventLocalizationData localizationData =
                LocalizationManager.Instance.GetEventLocalizationData(EventInvite.EventSubType);

            Message = ParametrizedLocalizationMessageSolver.GetMessage(AlliancePushMessageType.AllianceEventInvite,
                new Dictionary<string, string>
                {
                    {"PlayerName", Name},
                    {"EventSubType", localizationData.Name}
                });
        }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig messageConfig = base.GetDisplayConfig();
            messageConfig.UseMiddleMessage = true;
            messageConfig.Color = TextColor.Yellow;

            // The button is enabled only when the cache exists, holds the event, and the event is
            // not done. For example, a null cache or a finished event leaves ButtonActive as the
            // base configuration set it.
            var eventCache = ClientCache.EventCache;
            if (eventCache != null)
            {
                EventDataCommon eventDataCommon = eventCache.GetEventDataCommonForEvent(EventId);
                if (eventDataCommon != null && !eventDataCommon.IsDone)
                {
                    messageConfig.ButtonActive = true;
                }
            }

            return messageConfig;
        }
    }
}
