/*
 * Lists event rewards waiting in loot ships and lets the player claim them. Each time the list is
 * enabled it collects every unredeemed reward from LootDeliveryController's EventLootData, pairs
 * it with its loot ship, sorts by ship start time and shows the rows. Each row shows the event's
 * icon, name, chest type and outcome, with a countdown to the ship's expiration. Claiming goes
 * from a row through the static Instance to LootDeliveryManager, and an expired countdown hides
 * its row and asks that manager to fetch event loot again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;

using LpClient.LootDelivery;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility.Generic;
using LpClient.GUI;
using LpClient.Metrics;
using LpClient.Localization;
using LpClient.Utility;
using Common.Constants;
using LpClient.Network;
using Common.Constants.Event;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;

namespace LpClient.UIRevamped.EventReward
{
    public class EventRewardDisplayer : MonoBehaviour
    {
        public ListEntries EventRewardEntries;
        public UIScrollView EventEntriesScrollview;
        public UILabel HeaderLabel;

        /// <summary>
        /// Assigned in Awake; rows call through it, so it refers to the most recently awakened
        /// displayer.
        /// </summary>
        public static EventRewardDisplayer Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            HeaderLabel.text = LocalizationManager.Instance.UITexts.EventRewardDeliveryHeader;
        }

        /// <summary>
        /// The list is rebuilt on every enable, so rewards redeemed since the last opening drop
        /// out.
        /// </summary>
        private void OnEnable()
        {
            // Get all event rewards
            var eventRewardData = new List<EventRewardEntryData>();

            if (LootDeliveryController.Instance.EventLootData != null)
            {
                foreach (KeyValuePair<SocialAttackLootShipCommon, EventRewardCommon[]> pair in LootDeliveryController.Instance.EventLootData)
                {
                    if (pair.Value != null)
                    {
                        foreach (EventRewardCommon eventRewardCommon in pair.Value)
                        {
                            // Null rewards, null reward arrays and already-redeemed chests are
                            // skipped.
                            if (eventRewardCommon != null && !eventRewardCommon.ChestCommon.IsRedeemed)
                            {
                                var entryData = new EventRewardEntryData
                                {
                                    LootShip = pair.Key,
                                    EventReward = eventRewardCommon
                                };

                                eventRewardData.Add(entryData);
                            }
                        }
                    }
                }
            }

            // Earliest loot ships first
            eventRewardData.Sort((EventRewardEntryData e1, EventRewardEntryData e2) => e1.LootShip.StartTime.CompareTo(e2.LootShip.StartTime));

            EventRewardEntries.DisplayCollection(eventRewardData.ToArray());
            EventEntriesScrollview.ResetPosition();
        }

        /// <summary>
        /// The displayer is hidden before LootDeliveryManager is asked to claim the row's reward.
        /// </summary>
        public void ClaimReward(EventRewardEntryData eventReward)
        {
            transform.SetState(false);
            SingletonMonobehaviourAwake<LootDeliveryManager>.Instance.ClaimReward(eventReward.EventReward);
        }
    }

    public class EventRewardEntry : MonoBehaviour, ICollectionEntry
    {
        public EventIcon Icon;
        public Transform SuccessContainer;
        public Transform FailureContainer;
        public UILabel Name;
        public TimerDisplay TimeLeft;

        [Header("labels")]
        public UILabel ExpiringLabel;
        public UILabel ClaimLabel;
        public UILabel SucceededLabel;
        public UILabel FailedLabel;

        public ChestTypeIcons ChestIcon;

        private EventRewardEntryData _data;

        private void Awake()
        {
            ExpiringLabel.text = LocalizationManager.Instance.UITexts.RewardExpiring;
            ClaimLabel.text = LocalizationManager.Instance.UITexts.Claim;
            SucceededLabel.text = LocalizationManager.Instance.UITexts.RewardEventSuccess;
            FailedLabel.text = LocalizationManager.Instance.UITexts.RewardEventFail;
        }

        public void DisplayData(object o)
        {
            // An exact type match is required, so subclasses of EventRewardEntryData are ignored.
            if (o.GetType() == typeof(EventRewardEntryData))
            {
                var eventRewardEntryData = (EventRewardEntryData)o;

                var eventSubTypeConstant = Conf.Instance.GetEventSubTypeConstant(eventRewardEntryData.EventReward.EventSubType);
                var eventLocalization = LocalizationManager.Instance.GetEventLocalizationData(eventRewardEntryData.EventReward.EventSubType);

                // IsEventWon picks which outcome container is shown; rows built in OnEnable leave
                // it at its default of true.
                FailureContainer.SetState(!eventRewardEntryData.IsEventWon);
                SuccessContainer.SetState(eventRewardEntryData.IsEventWon);
                Name.text = eventLocalization.Name;

                var delivery = TimeSpan.FromMinutes(Conf.Instance.LootSystemConstant.EventLootShipDeliveryTimeMinutes);
                var expiration = TimeSpan.FromMinutes(Conf.Instance.LootSystemConstant.EventLootShipExpirationTimeMinutes);
                // Seconds until expiration: ship start plus the configured expiration, minus
                // server time. With a 60-minute expiration and 45 minutes since the start, 900
                // seconds remain.
                var timeLeftInSeconds = (eventRewardEntryData.LootShip.StartTime + expiration - ServerTime.UtcNow).TotalSeconds;

                // When the countdown runs out, the row is hidden and event loot is fetched again.
                TimeLeft.SetTimeLeft(timeLeftInSeconds, () =>
                {
                    transform.SetState(false);
                    SingletonMonobehaviourAwake<LootDeliveryManager>.Instance.FetchEventLoot();
                });

                Icon.SetIcon(eventSubTypeConstant.EventSubType);
                ChestIcon.SetChestType(eventRewardEntryData.EventReward.ChestCommon.ChestType);
                // Data is stored only after the row is filled, and ClaimReward passes it to the
                // displayer.
                _data = eventRewardEntryData;
            }
        }

        public void ClaimReward()
        {
            EventRewardDisplayer.Instance.ClaimReward(_data);
        }
    }

    /// <summary>
    /// Pairs one event reward with the loot ship that carries it. The ship's start time is used for
    /// sorting and for computing expiration.
    /// </summary>
    public class EventRewardEntryData
    {
        public SocialAttackLootShipCommon LootShip;
        public EventRewardCommon EventReward;
        public bool IsEventWon = true;
    }
}
