/*
 * Shows an event's remaining health as an image fill, plus a label that appears only for alliance
 * events. When the event is done and should be shown, the bar is hidden. Otherwise, if the event
 * cache says details are wanted, the status is fetched and the fill is set in the callback, which
 * may run later. Reset restores a full bar for pooling.
 */
using CommonData.EntityCommons;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Utility.Pooling;
using System;
using CommonData.TypeEnums.Events;
using Common.Logic;
using UnityEngine;
using UnityEngine.UI;
using Common.Constants;
using Common.Constants.Event;
using EventType = CommonData.TypeEnums.Events.EventType;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.EventObject
{
    public class EventHealthBar : PoolObject
    {
        /// <summary>
        /// The max health used for every event type other than Permanent.
        /// </summary>
        const int DefaultSingleInstanceEventHealth = 100;

        public Image Frame;
        public Image HealthBar;

        public Text AllianceEventText;

        public void SetUpHealthBar(Guid eventId, EventSubType eventSubType, bool isEventDoneAndShouldBeShown)
        {
            FetchEventStatusAndUpdateHealth(eventId, eventSubType, isEventDoneAndShouldBeShown);
        }

        void ToggleHealthBar(bool isActive)
        {
            Frame.gameObject.SetActive(isActive);
            HealthBar.gameObject.SetActive(isActive);
        }

        void FetchEventStatusAndUpdateHealth(Guid eventId, EventSubType eventSubType, bool isEventDoneAndShouldBeShown)
        {
            EventType eventType = EventLogic.ConvertToEventType(eventSubType);

            AllianceEventText.text = LocalizationManager.Instance.UITexts.AllianceEventText;
            AllianceEventText.gameObject.SetActive(eventType == EventType.Alliance);

            // The bar is hidden for a finished event, but the alliance label still follows the
            // event type.
            ToggleHealthBar(!isEventDoneAndShouldBeShown);

            EventDataCache eventDataCache;
            // Because of short-circuiting, the cache is queried only for events that are not done.
            if (!isEventDoneAndShouldBeShown && (eventDataCache = ClientCache.EventCache.GetEventDataCache(eventId)).ShouldGetDetails)
            {
                eventDataCache.GetStatus(eventStatusCommon =>
                {
                    // A null status hides the whole object, not just the bar.
                    if(eventStatusCommon is null)
                    {
                        // This means the client probably hasn't received the event completion notification yet.
                        // Now made sure the healthbar will disappear.
                        gameObject.SetActive(false);
                        return;
                    }

                    EventSubTypeConstant subTypeConstant = Conf.Instance.GetEventSubTypeConstant(eventSubType);
                    int maxEventHealth = DefaultSingleInstanceEventHealth;
                    if (eventType == EventType.Permanent)
                    {
                        maxEventHealth = subTypeConstant.EventHealth;
                    }

                    // Example: max 100 and progress 30 give 70, so the fill is 0.7; progress above
                    // the max clamps to an empty bar.
                    int currentHealth = Mathf.Clamp(maxEventHealth - eventStatusCommon.Progress, 0, maxEventHealth);
                    float value = (float)currentHealth / (float)maxEventHealth;
                    SetHealthBarScale(value);
                });
            }
        }

        void SetHealthBarScale(float value)
        {
            HealthBar.fillAmount = value;
        }

        override protected void Reset()
        {
            base.Reset();

            SetHealthBarScale(1.0f);
        }
    }
}
