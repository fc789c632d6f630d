/*
 * Shared base for event invitation chat entries. SolveValues reads the event's IDs, area, start
 * ticks, inviter name and subtype from the payload. If the event's configured length has already
 * passed, it marks the event done in EventStatusPersistence. Everything is stored in EventInvite,
 * which the EventId, ClusterId and AreaId properties read through. GetDisplayConfig later combines
 * the persisted status with the cached event to decide whether the join button is usable.
 */
using System;
using System.Collections.Generic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using Common.Constants;
using Common.Enum;
using Common.Localization;
using Common.Logic;
using LpClient.ChatSystem;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Network;

namespace LpClient.PusherChannelWrapper.PushMessageModels
{
    public abstract class EventInvitePushMessageAdapter : ChatMessageBase
    {
        protected EventInvitePushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        protected EventInvitePushMessageAdapter(string json)
            : base(json)
        {
        }

        public Guid EventId
        {
            get { return EventInvite.EventId; }
        }

        public Guid ClusterId
        {
            get { return EventInvite.ClusterId; }
        }

        public int AreaId
        {
            get { return EventInvite.AreaId; }
        }

        public CommonData.PushMessageModels.EventInvite EventInvite { get; private set; }

        /// <summary>
        /// Reads the persisted state for EventId on every access, so it changes once SolveValues or
        /// other code marks the event done.
        /// </summary>
        public bool IsEventOn
        {
            get { return EventStatusPersistence.IsEventOn(EventId); }
        }

        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            Guid eventId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "EventId");
            Guid clusterId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "ClusterId");
            int areaId = DataFactoryHelper.GetDictonaryInt(parameterDictionary, "AreaId", 0);
            string startTime = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "StartTimeTicks", string.Empty);
            // Stays 0 when the key is missing, and a failed TryParse also leaves 0. Both cases
            // give a start of DateTime.MinValue, so the elapsed time below far exceeds any event
            // length and the event is marked done.
            long startTimeTicks = 0;
            if (!string.IsNullOrEmpty(startTime))
            {
                if (!long.TryParse(startTime, out startTimeTicks))
                {
                }
            }
            Name = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "PlayerName", string.Empty);
            EventSubType subType = (EventSubType)DataFactoryHelper.GetDictonaryInt(parameterDictionary, "EventSubType", 0);

            DateTime eventStartTime = new DateTime(startTimeTicks);
            // Example: an event that started 1000 seconds ago with an EventLengthSeconds of 900
            // gives 1000 >= 900, so it is marked done before the entry is shown.
            if ((ServerTime.UtcNow - eventStartTime).TotalSeconds >= Conf.Instance.GetEventSubTypeConstant(subType).EventLengthSeconds)
            {
                EventStatusPersistence.MarkEventDone(eventId);
            }

            Message = GetMessage(Name, subType);
            EventInvite = new CommonData.PushMessageModels.EventInvite(Name, subType, eventId, clusterId, areaId, eventStartTime);
        }

        /// <summary>
        /// Fills the PlayerName and EventSubType placeholders of the localized invitation template
        /// with the inviter and the subtype's localized name; subclasses may override this to
        /// supply other text.
        /// </summary>
        protected virtual string GetMessage(string name, EventSubType eventSubType)
        {
            EventLocalizationData eventLocalizationData = LocalizationManager.Instance.GetEventLocalizationData(eventSubType);
            string text = LocalizationManager.Instance.Chat.EventInvitationText;
            return StringLogic.ProcessConstantString(text,
                new Dictionary<string, string> { { "PlayerName", name }, {"EventSubType", eventLocalizationData.Name} });
        }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            EventDataCache eventData = ClientCache.EventCache.GetEventDataCache(EventId);
            // A possibly stale cached copy is enough here, because through IsDone it can only turn
            // the button off, never on.
            EventCommon eventCommon = eventData.GetPotentiallyStale();

            bool eventActive = IsEventOn;
            if (eventCommon != null && eventCommon.IsDone)
            {
                eventActive = false;
            }

            ChatMessageDisplayConfig config = base.GetDisplayConfig();
            config.UseMiddleMessage = true;
            config.Color = TextColor.Yellow;
            config.ButtonType = ActionButtonType.JoinEvent;
            config.ButtonActive = eventActive;
            return config;
        }
    }
}
