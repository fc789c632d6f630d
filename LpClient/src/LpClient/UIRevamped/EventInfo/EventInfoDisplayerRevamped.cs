/*
 * Fills the event info panel for a selected galaxy object: name, description, participant list and
 * chest reward progress. Display shows a loading overlay, clears old state and fetches data
 * through the event cache. The fetched data goes into the shared fields _eventCommon, _eventChests
 * and _sharedEventParticipantCommons, and a callback then hides the overlay and renders. While the
 * event runs, a row of chest entries is drawn with dividers and a progress bar. Once it is done, a
 * single earned chest is shown with an elapsed-time label that refreshes every second. With Test
 * set, local sample data is used in place of the fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;

using Common.Constants;
using Common.Constants.Event;
using Common.Localization;
using Common.Logic;
using LpClient.GameEvents;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.Network;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.Event;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.UIRevamped.UiSpawner;
using LpClient.UIRevamped._Generic;
using LpClient.LoadScene;
using LpClient.Metrics;

using UnityEngine;

namespace LpClient.UIRevamped.EventInfo
{
    public class EventInfoDisplayerRevamped : DisplayerCallee
    {
        /// <summary>
        /// When true, Display renders built-in sample data rather than fetching, and the ended
        /// timer uses the local clock.
        /// </summary>
        public bool Test;
        /// <summary>
        /// Used only by the sample data, to choose between the ended and ongoing views.
        /// </summary>
        public bool IsEventEnded;

        [Header("labels")]
        public UILabel ParticipantLabel;
        public UILabel RewardEndedLabel;
        public UILabel RewardOnGoingLabel;
        public UILabel EventStatusLabel;
        public UILabel EventLostLabel;

        public UILabel EventNameLabel;
        public UILabel EventDescriptionLabel;
        public UILabel ParticipantsInfo;
        public TableEntries ParticipantEntries;

        public GameObject EventOnGoingRewardsContainer;
        public ListEntries ChestRewardEntries;
        public ListEntries ChestRewardDividers;
        public AbstractBar ChestRewardProgressBar;

        public GameObject EventEndedRewardsContainer;
        public EventChestRewardEntry EventFinalChestReward;

        public Transform EventWinContainer;
        public Transform EventLostContainer;

        /// <summary>
        /// Stays null when the cache does not fetch participant details. It is then treated as zero
        /// participants and the list shows the need-to-participate text.
        /// </summary>
        private SharedEventParticipantCommon[] _sharedEventParticipantCommons;
        private EventChestConstant[] _eventChests;
        private EventCommon _eventCommon;

        private GalaxyObject _selectedObject;

        private SynchronousLoadingDisplayer _loadingDisplayer;

        /// <summary>
        /// Spawns the loading displayer on first use and reuses it afterwards.
        /// </summary>
        private SynchronousLoadingDisplayer Loading
        {
            get
            {
                if (_loadingDisplayer == null)
                {
                    _loadingDisplayer = UiSpawner.UiSpawner.Instance.Spawn<SynchronousLoadingDisplayer>(true);
                }

                return _loadingDisplayer;
            }
        }

        private void Awake()
        {
            ParticipantLabel.text = LocalizationManager.Instance.UITexts.EventParticipant;
            RewardEndedLabel.text = LocalizationManager.Instance.UITexts.EventRewardSubtitle;
            RewardOnGoingLabel.text = LocalizationManager.Instance.UITexts.EventRewardSubtitle;
            EventLostLabel.text = LocalizationManager.Instance.UITexts.EventLost;
        }

        public void Display(GalaxyObject selectedObject)
        {
            this.Loading.SetState(true);

            _selectedObject = selectedObject;
            // Clearing happens before the fetch, so entries from a previously selected object are
            // not shown while loading.
            ClearCurrentInfo();

            if (Test)
            {
                GetTestData(DisplayDataTest);
            }
            else
            {
                GetData(DisplayData);
            }

            MetricsWrapper.LogUiMetrics("info:event", null);
        }

        /// <summary>
        /// Participants are displayed before chest rewards because DisplayEventParticipants calls
        /// ClearCurrentInfo, which resets the progress bar. Reversing the order would wipe the
        /// computed fill.
        /// </summary>
        private void DisplayData()
        {
            this.Loading.SetState(false);

            DisplayEventInfo();
            DisplayEventParticipants(_sharedEventParticipantCommons);
            DisplayEventChestRewards(_eventCommon, _eventChests, GetMaxParticipationCount());
        }

        /// <summary>
        /// Sample path: it skips name and description and uses 100 as the maximum participant
        /// count.
        /// </summary>
        private void DisplayDataTest()
        {
            this.Loading.SetState(false);
            DisplayEventParticipants(_sharedEventParticipantCommons);
            DisplayEventChestRewards(_eventCommon, _eventChests, 100);
        }

        /// <summary>
        /// The participant array is only assigned inside the nested fetch, so when ShouldGetDetails
        /// is false the callback runs with it still null. The chest constants come from the
        /// configured subtype of the fetched event.
        /// </summary>
        private void GetData(Action callBack)
        {
            _sharedEventParticipantCommons = null;
            _eventChests = null;

            var eventId = _selectedObject.Data.TargetId;
            var eventDataCache = ClientCache.EventCache.GetEventDataCache(eventId);

            eventDataCache.GetEventCommon((EventCommon eventCommon) =>
            {
                var eventTypeConstant = Conf.Instance.GetEventSubTypeConstant((EventSubType)eventCommon.EventSubType);
                _eventChests = eventTypeConstant.EventChests;
                _eventCommon = eventCommon;

                if (eventDataCache.ShouldGetDetails)
                {
                    eventDataCache.GetSharedParticipants((SharedEventParticipantCommon[] s) =>
                    {
                        _sharedEventParticipantCommons = s;
                        callBack.Invoke();
                    });
                }
                else
                {
                    callBack.Invoke();
                }
            });
        }

        /// <summary>
        /// Builds one participant and five small chests with thresholds 0, 30, 60, 90 and 120, and
        /// an event that ended five minutes ago. The callback is invoked synchronously.
        /// </summary>
        private void GetTestData(Action callBack)
        {
            IxneBex.Logging.Common.LogManager.SetLoggerFactory(new Logging.UnityLoggerFactory());
            _sharedEventParticipantCommons = new SharedEventParticipantCommon[1];

            for (int i = 0; i < _sharedEventParticipantCommons.Length; i++)
            {
                _sharedEventParticipantCommons[i] = new SharedEventParticipantCommon
                {
                    PlayerId = Guid.NewGuid(),
                    PlayerName = "Tester_" + i,
                    Level = i,
                    AchievementPoints = i * 10
                };
            }

            _eventChests = new EventChestConstant[5];

            for (int i = 0; i < _eventChests.Length; i++)
            {
                _eventChests[i] = new EventChestConstant
                {
                    ChestType = ChestType.Small,
                    ParticipantCountNeeded = 30 * i
                };

                if (i == 0)
                {
                    _eventChests[i].ParticipantCountNeeded = 0;
                }
            }

            _eventCommon = new EventCommon
            {
                IsDone = IsEventEnded,
                EndTime = DateTime.UtcNow - TimeSpan.FromMinutes(5)
            };

            callBack.Invoke();
        }

        /// <summary>
        /// Name and description are looked up by the selected object's subtype, not by the fetched
        /// event.
        /// </summary>
        private void DisplayEventInfo()
        {
            var galaxyObject = _selectedObject;
            if (galaxyObject != null)
            {
                var data = LocalizationManager.Instance.GetEventLocalizationData((EventSubType)galaxyObject.Data.SubType);
                EventNameLabel.text = data.Name;
                EventDescriptionLabel.text = data.Description;
            }
        }

        private void ClearCurrentInfo()
        {
            ParticipantsInfo.gameObject.SetActive(false);
            ParticipantEntries.ClearEntries();

            ChestRewardProgressBar.FillRate = 0;
        }

        /// <summary>
        /// A null array means no details were fetched. The participant text is shown in place of a
        /// list, and the call returns without clearing.
        /// </summary>
        public void DisplayEventParticipants(SharedEventParticipantCommon[] sharedEventParticipantCommons)
        {
            if (sharedEventParticipantCommons == null)
            {
                ParticipantsInfo.text = LocalizationManager.Instance.UITexts.EventInfoNeedToParticipate;
                ParticipantsInfo.gameObject.SetActive(true);
                return;
            }

            ClearCurrentInfo();

            foreach (SharedEventParticipantCommon p in sharedEventParticipantCommons)
            {
                var data = new SharedEventParticipantEntryData
                {
                    PlayerId = p.PlayerId,
                    PlayerName = p.PlayerName,
                    Level = p.Level,
                    AchievementPoints = p.AchievementPoints
                };

                // Only the local player's row is overridden with current values from
                // ClientCache.OwnPlayer.
                if (data.PlayerId.Equals(ClientCache.OwnPlayer.Id))
                {
                    // update the level and ach point data on fetch, instead of the data when we joined the event
                    data.Level = ClientCache.OwnPlayer.Level;
                    data.AchievementPoints = ClientCache.OwnPlayer.Score;
                }

                ParticipantEntries.DisplayAdditional(data);
            }
        }

        /// <summary>
        /// The win and lost containers are toggled from IsWon whether or not the event is done.
        /// IsDone then picks the ended view or the ongoing view.
        /// </summary>
        public void DisplayEventChestRewards(EventCommon eventCommon, EventChestConstant[] eventChests, int maxParticipantCount)
        {
            EventWinContainer.SetState(eventCommon.IsWon);
            EventLostContainer.SetState(!eventCommon.IsWon);

            if (eventCommon.IsDone)
            {
                DisplayEventFinalChestReward(eventChests);
            }
            else
            {
                DisplayEventOnGoingReward(eventChests, maxParticipantCount);
            }
        }

        private void DisplayEventFinalChestReward(EventChestConstant[] eventChests)
        {
            if (eventChests == null)
            {
                return;
            }

            EventOnGoingRewardsContainer.SetActive(false);
            EventEndedRewardsContainer.SetActive(true);

            // Each threshold is an absolute participant count, as in the ongoing view: the last
            // chest whose threshold the count reaches is earned. With thresholds 0, 30, 60 and 50
            // players, chest 1 is earned.
            var participantCount = _sharedEventParticipantCommons == null ? 0 : _sharedEventParticipantCommons.Length;
            var chestIndexEarned = -1;

            for (int i = 0; i < eventChests.Length; i++)
            {
                var chestData = eventChests[i];
                // Every reached threshold overwrites the index, so the result is the highest
                // reached index in array order.
                if (participantCount >= chestData.ParticipantCountNeeded)
                {
                    chestIndexEarned = i;
                }
            }

            // When no threshold is reached, a locked Small chest is shown whose remaining count is
            // the first chest's threshold.
            if (chestIndexEarned != -1)
            {
                // Earned final chest
                EventFinalChestReward.DisplayData(new EventChestRewardEntryData
                {
                    Type = eventChests[chestIndexEarned].ChestType,
                    ParticipantsRemaining = 0,
                    IsUnlocked = true,
                    IsCurrentUnlockedChest = true,
                    IsFinalChestAfterEventEnded = true
                });
            }
            else
            {
                // Show first chest
                EventFinalChestReward.DisplayData(new EventChestRewardEntryData
                {
                    Type = ChestType.Small,
                    ParticipantsRemaining = eventChests[0].ParticipantCountNeeded
                });
            }

            // Calls UpdateEventEndedTimer at once and then every second while this component is
            // active.
            InvokeRepeating("UpdateEventEndedTimer", 0, 1);
        }

        private void UpdateEventEndedTimer()
        {
            // The label shows time elapsed since EndTime, formatted by TimeFormatter.
            var serverTime = Test ? DateTime.UtcNow : ServerTime.UtcNow;
            var localized = LocalizationManager.Instance.UITexts.EventInfoEndedTimer;
            var message = localized.ProcessConstantString(new System.Collections.Generic.Dictionary<string, string>
            {
                { "Timespan", TimeFormatter.ConvertTimeSpan(serverTime - _eventCommon.EndTime) }
            });

            EventStatusLabel.text = message;
        }

        /// <summary>
        /// A chest counts as unlocked only when its threshold is reached and there is at least one
        /// participant. With zero participants even a 0-threshold chest stays locked and no
        /// progress is drawn. With thresholds 0, 30, 60, 90, 120 and 50 participants, chests 0 and
        /// 1 unlock, chest 1 is current, and chests 2 to 4 need 10, 40 and 70 more.
        /// </summary>
        private void DisplayEventOnGoingReward(EventChestConstant[] eventChests, int maxParticipantCount)
        {
            if (eventChests == null)
            {
                return;
            }

            EventOnGoingRewardsContainer.SetActive(true);
            EventEndedRewardsContainer.SetActive(false);

            ChestRewardEntries.ClearEntries();
            ChestRewardDividers.ClearEntries();

            var participantCount = _sharedEventParticipantCommons == null ? 0 : _sharedEventParticipantCommons.Length;
            var currentInChestRewardIndex = -1;

            for (int i = 0; i < eventChests.Length; i++)
            {
                var chestData = new EventChestRewardEntryData();
                chestData.ParticipantsRemaining = Mathf.Max(eventChests[i].ParticipantCountNeeded - participantCount, 0);
                chestData.IsUnlocked = chestData.ParticipantsRemaining <= 0 && participantCount > 0;
                chestData.Type = eventChests[i].ChestType;

                // Check for chest reward last in list value
                if (i < eventChests.Length - 1)
                {
                    // The current chest is the unlocked one whose next threshold is not yet
                    // reached. The last chest has no next threshold, so it is current as soon as
                    // it unlocks.
                    chestData.IsCurrentUnlockedChest = participantCount < eventChests[i + 1].ParticipantCountNeeded && chestData.IsUnlocked;
                }
                else
                {
                    chestData.IsCurrentUnlockedChest = chestData.IsUnlocked;
                }

                if (chestData.IsCurrentUnlockedChest)
                {
                    currentInChestRewardIndex = i;
                }

                ChestRewardEntries.DisplayAdditional(chestData);
            }

            // Set space width for dividers
            var widget = ChestRewardEntries.GetComponent<UIWidget>();
            // The widget width is split into one slot per chest. For a width of 500 and 5 chests
            // the interval is 100.
            var dividerInterval = (float)widget.width / eventChests.Length;

            // The divider list is shifted left by interval × (n/2 − 1). With interval 100 and 5
            // chests it starts at −150, and its four dividers are spaced 100 apart.
            ChestRewardDividers.transform.localPosition = new Vector3(
                -dividerInterval * ((eventChests.Length / 2.0f) - 1.0f),
                ChestRewardDividers.transform.localPosition.y,
                ChestRewardDividers.transform.localPosition.z);

            ChestRewardDividers.Interval.x = dividerInterval;

            for (int i = 0; i < eventChests.Length; i++)
            {
                // A divider is added after every chest except the last, giving n − 1 dividers.
                if (i != eventChests.Length - 1)
                {
                    ChestRewardDividers.DisplayAdditional(eventChests[i]);
                }
            }

            // Show Progress
            if (currentInChestRewardIndex >= 0)
            {
                var chests = new List<EventChestConstant>(eventChests);
                // A sentinel threshold equal to the maximum participant count is appended, so the
                // last chest also has a next threshold to progress toward.
                chests.Add(new EventChestConstant { ParticipantCountNeeded = maxParticipantCount });

                var fromParticipant = chests[currentInChestRewardIndex + 1].ParticipantCountNeeded - participantCount;
                var toParticipant = chests[currentInChestRewardIndex + 1].ParticipantCountNeeded - chests[currentInChestRewardIndex].ParticipantCountNeeded;
                // Progress is whole slots up to the current chest plus the fraction of the way to
                // the next threshold, over the chest count. With chest 1 at 30, the next at 60, 50
                // participants and 5 chests: from = 10, to = 30, fill = (1 + 20/30) / 5 ≈ 0.33.
                ChestRewardProgressBar.FillRate = (currentInChestRewardIndex + ((float)(toParticipant - fromParticipant) / toParticipant)) / eventChests.Length;
            }
        }

        /// <summary>
        /// Alliance events multiply players per orbit by the last entry of the orbit array. Big
        /// events use a configured threshold, and Ffa events use the subtype's instance cap. Any
        /// other type returns 0.
        /// </summary>
        private int GetMaxParticipationCount()
        {
            EventSubType eventSubType = (EventSubType)_selectedObject.Data.SubType;
            EventType eventType = EventLogic.ConvertToEventType(eventSubType);
            EventSubTypeConstant eventSubTypeData = Conf.Instance.GetEventSubTypeConstant(eventSubType);

            switch (eventType)
            {
                case EventType.Alliance:
                    var lastOrbitParticipantCount = Conf.Instance.AllianceConstant.Orbits[Conf.Instance.AllianceConstant.Orbits.Length - 1];
                    return Conf.Instance.AllianceConstant.MaxPlayerPerOrbit * lastOrbitParticipantCount;
                case EventType.Big:
                    return Conf.Instance.EventConstant.MaxBigEventChestParticipantThreshold;
                case EventType.Ffa:
                    return eventSubTypeData.InstanceMaxPlayerCount;
            }

            return 0;
        }
    }
}
