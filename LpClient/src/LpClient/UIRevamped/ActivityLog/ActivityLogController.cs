/*
 * Builds the player's activity log from attack records and alliance invites, then sends it to the
 * view together with an unread count. _activity holds the raw attacks and activity entries.
 * RecreateActivityLogEntries throws away and rebuilds _activityLogEntries from that data, and
 * Display sorts those entries and pushes them to the view. Rebuild and display are triggered by
 * alliance status changes, a radar reaching the alliance level, and invites from the push channel.
 * Button events from the view lead to joining, toasts, metrics or a replay. Dispose detaches every
 * handler that the constructor and Initialize attach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Enum;
using Common.Logic;
using CommonData.EntityCommons;
using LpClient.GalaxyMap.GameController.EventHandler;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameSystems;
using LpClient.GameState;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.Utility;
using LpClient.Utility.Generic;
using PusherClient;
using Zenject;
using Common.Constants;
using CommonData;
using CommonData.TypeEnums;
using Combat;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.PusherChannelWrapper.PushChannel;

namespace LpClient.UIRevamped.ActivityLog
{
    public class ActivityLogController : IDisposable
    {
        /// <summary>
        /// This list is rebuilt from scratch on each recreate, and Display sorts it in place.
        /// </summary>
        private readonly List<ActivityLogEntryData> _activityLogEntries = new List<ActivityLogEntryData>();
        private PlayerActivityCommon _activity;
        /// <summary>
        /// Entries with a timestamp later than this value count as unread.
        /// </summary>
        private DateTime _lastCheckTime;

        private readonly IActivateLogView _view;
        private readonly IActivityLogPersistence _activityLogPersistence;
        private readonly IClientCache _clientCache;
        private readonly ILocalizationData _localization;
        private readonly IMapAllianceStatusHandler _mapAllianceStatusHandler;
        private readonly IPlayerLevelLogic _playerLevelLogic;

        /// <summary>
        /// Kept only so Dispose can unsubscribe. It is null when no channel was given.
        /// </summary>
        private PlayerPushChannel _playerPushChannel;

        /// <summary>
        /// Hooks up the view and alliance handler events, loads the data through Initialize, and
        /// listens for finished buildings. Initialize does not call Display, so the view stays
        /// empty until something calls Display.
        /// </summary>
        [Inject]
        public ActivityLogController(IActivateLogView view, IActivityLogPersistence activityLogPersistence, IClientCache clientCache, 
            ILocalizationData localization, IMapAllianceStatusHandler mapAllianceStatusHandler, IPlayerLevelLogic playerLevelLogic, 
            PlayerActivityCommon activity, PlayerPushChannel playerPushChannel = null)
        {
            _view = view;
            _view.OnActivityLogButtonPressed += HandleActivityLogButtonPressed;
            _view.OnActionButtonPress += HandleActionButton;
            _view.OnDisabledActionButtonPress += HandleDisabledActionButton;
            _view.OnExtraInfoButtonPress += HandleExtraInfo;
            _view.OnReplayButtonPress += HandleReplayButton;

            _activityLogPersistence = activityLogPersistence;
            _clientCache = clientCache;
            _localization = localization;
            _playerLevelLogic = playerLevelLogic;
            _mapAllianceStatusHandler = mapAllianceStatusHandler;
            _mapAllianceStatusHandler.OnAllianceStatusAction += HandleAllianceStatusChange;

            Initialize(activity, playerPushChannel);
            Events.AddListener<PlayerBuildingFinishedConstructionEvent>(HandleBuildingConstructionFinished);
        }

        /// <summary>
        /// Reloads the last checked time and rebuilds the entries for the given activity. It does
        /// not refresh the view.
        /// </summary>
        public void Initialize(PlayerActivityCommon activity, PlayerPushChannel playerPushChannel = null)
        {
            _lastCheckTime = _activityLogPersistence.GetLastCheckedTime();
            _activity = activity;
            RecreateActivityLogEntries();

            if (playerPushChannel != null)
            {
                _playerPushChannel = playerPushChannel;
                playerPushChannel.AllianceInvitationReceived += HandleAllianceInvitation;
            }
        }

        private void HandleBuildingConstructionFinished(PlayerBuildingFinishedConstructionEvent e)
        {
            // Triggers only when a radar reaches exactly the minimum joining level. If that level
            // is 3, finishing level 3 rebuilds the log but finishing level 4 does not. Rebuilding
            // recomputes each invite's enabled state from CanJoinAlliance.
            if (e.Building.Type == (byte) BuildingType.Radar && e.Building.Level == Conf.Instance.AllianceConstant.MinRadarLevelToJoinAlliance)
            {
                RecreateActivityLogEntries();
                Display();
            }
        }

        private void HandleAllianceStatusChange(AllianceStatusAction statusAction, Guid allianceId)
        {
            // Only Join changes the stored data. Every status action still rebuilds, because
            // invite buttons depend on IsInAlliance.
            switch (statusAction)
            {
                case AllianceStatusAction.Join:
                    UpdateActivityLogAfterJoiningAlliance(allianceId);
                    break;
                default:
                    break;
            }

            RecreateActivityLogEntries();
            Display();
        }

        private void HandleReplayButton(PlayerActivityAttackEntryData obj)
        {
            // The selected object and player are filled from the attacker's id, name and XP. The
            // cache is set before switching to the Attack state in Replay mode.
            NewGalaxyObjectCommon galaxyObject = new NewGalaxyObjectCommon { TargetId = obj.Attack.AttackerId, Type = (byte) GalaxyObjectType.Player };

            PlayerCommon defender = new PlayerCommon { Id = obj.Attack.AttackerId, Name = obj.Attack.AttackerName, TotalXP = obj.Attack.AttackerXp };

            ClientCache.LastAttackCommon = obj.Attack;
            ClientCache.CurrentSelectedPlayer = defender;
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = galaxyObject;
            ClientCache.AttackCache.GalaxyObject = galaxyObject;
            ClientCache.CombatGameMode = GameMode.Replay;
            GameStateManager.Instance.SwitchState(GameState.GameState.Attack);
        }

        private void HandleExtraInfo(ActivityLogEntryData obj)
        {
            MetricsWrapper.LogUiMetrics("button:activityLogEntry");
        }

        private void HandleDisabledActionButton(ActivityLogEntryData obj)
        {
            // Toast choice: already in an alliance gives one message, unable to join gives the
            // level message, and otherwise nothing is shown.
            if (obj.PlayerActivityType == PlayerActivityType.Alliance)
            {
                if (_clientCache.IsInAlliance)
                {
                    SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.YouAreAlreadyInAlliance);
                }
                else if (!_clientCache.CanJoinAlliance)
                {
                    SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotJoinInsufficientLevel);
                }
            }
        }

        private void HandleActionButton(ActivityLogEntryData obj)
        {
            if (obj.PlayerActivityType == PlayerActivityType.Alliance)
            {
                // The cast relies on alliance-type entries always being built as invite entries by
                // CreateAllianceInviteEntryData. The join result is ignored, and the view closes
                // right away.
                PlayerActivityAllianceInviteEntryData entryData = (PlayerActivityAllianceInviteEntryData) obj;
                Events.Fire(new AllianceJoinEvent(entryData.AllianceInvite.AllianceId, true, success => {}));
                _view.Close();
            }
        }

        private void UpdateActivityLogAfterJoiningAlliance(Guid allianceId)
        {
            // Drops each alliance activity whose deserialized invite names the joined alliance.
            // All other activities are kept. A null array is left as it is.
            if (_activity.Activities != null)
            {
                _activity.Activities = _activity.Activities.Where(playerActivity =>
                    {
                        if (playerActivity.Type == (byte)PlayerActivityType.Alliance)
                        {
                            PlayerAllianceInvite invite = SerializationMethods.Deserialize<PlayerAllianceInvite>(playerActivity.Content);
                            if (invite.AllianceId == allianceId)
                            {
                                return false;
                            }
                        }

                        return true;
                    })
                    .ToArray();
            }
        }

        private void HandleAllianceInvitation(PlayerAllianceInvite invite)
        {
            // Copies the existing activities and appends the invite, serialized the same way the
            // rebuild deserializes it, then replaces the array.
            List<PlayerActivityEntry> playerActivities = new List<PlayerActivityEntry>();
            if (_activity.Activities != null)
            {
                playerActivities.AddRange(_activity.Activities);
            }

            playerActivities.Add(new PlayerActivityEntry
            {
                Type = (byte) PlayerActivityType.Alliance,
                Content = SerializationMethods.Serialize(invite)
            });

            _activity.Activities = playerActivities.ToArray();

            RecreateActivityLogEntries();
            Display();
        }
        
        private void RecreateActivityLogEntries()
        {
            // With a null _activity, the list stays empty. Attacks and invites are added in any
            // order because Display sorts them later.
            _activityLogEntries.Clear();
            if (_activity != null)
            {
                if (_activity.Attacks != null)
                {
                    foreach (AttackCommon attack in _activity.Attacks)
                    {
                        HandleAttack(attack);
                    }
                }

                if (_activity.Activities != null)
                {
                    foreach (PlayerActivityEntry playerActivityEntry in _activity.Activities)
                    {
                        // Only alliance activities produce entries. Other types are skipped.
                        switch (playerActivityEntry.Type)
                        {
                            case (byte)PlayerActivityType.Alliance:
                                HandleAllianceInvites(playerActivityEntry);
                                break;
                        }
                    }
                }
            }
        }

        private void HandleAttack(AttackCommon attack)
        {
            string text;

            ActivityLogColor color;

            // A failed attack reads as defended (positive). A won attack reads as home lost
            // (negative) when its level difference yields rewards, and as nothing lost (neutral)
            // otherwise.
            if (!attack.AttackerWon)
            {
                text = _localization.UITexts.HomeDefended;
                color = ActivityLogColor.Positive;
            }
            else
            {
                if (_playerLevelLogic.CheckIfYieldsRewards(AttackType.Base, attack.LevelDifference))
                {
                    text = _localization.UITexts.HomeLost;
                    color = ActivityLogColor.Negative;
                }
                else
                {
                    text = _localization.UITexts.NothingLost;
                    color = ActivityLogColor.Neutral;
                }
            }
            
            // Replay is offered only when the attack's replay version equals the client's and the
            // feature is enabled. A null version hides the button.
            bool areReplayVersionsEquals = attack.ReplayVersion != null && attack.ReplayVersion.Equals(ClientVersion.REPLAY_VERSION);
            bool isFeatureEnabled = Conf.Instance.FeatureActivationConstant.ReplayEnabled;
            int attackerLevel = _playerLevelLogic.ResolveLevel(attack.AttackerXp);
            PlayerActivityAttackEntryData entryData = new PlayerActivityAttackEntryData
            {
                Attack = attack,
                Timestamp = attack.AttackEntityUpdatedTime,
                IsActionButtonEnabled = false,
                IsActionButtonVisible = false,
                IsShowMoreButtonActive = true,
                Text = text,
                Color = color,
                IsReplayButtonVisible = areReplayVersionsEquals && isFeatureEnabled,
                AttackerLevel = attackerLevel
            };
       
            InitializeActivityLogEntry(entryData);
            _activityLogEntries.Add(entryData);
        }

        private void InitializeActivityLogEntry(ActivityLogEntryData entryData)
        {
            // The timestamp is captured so the "time ago" text is computed against server time
            // whenever ProcessTime is called, not when the entry is built.
            DateTime time = entryData.Timestamp;
            entryData.ProcessTime = () => StringLogic.Process(_localization.UITexts.TimerAgo, "Time", TimeFormatter.ConvertTimeSpan(ServerTime.UtcNow - time));
        }

        private void HandleAllianceInvites(PlayerActivityEntry playerActivityEntry)
        {
            PlayerAllianceInvite allianceInvite = SerializationMethods.Deserialize<PlayerAllianceInvite>(playerActivityEntry.Content);
            CreateAllianceInviteEntryData(allianceInvite);
        }

        /// <summary>
        /// Adds the entry to the list as a side effect. HandleAllianceInvites ignores the returned
        /// value.
        /// </summary>
        private PlayerActivityAllianceInviteEntryData CreateAllianceInviteEntryData(PlayerAllianceInvite allianceInvite)
        {
            string text = _localization.UITexts.JoinAllianceFromInviteText;
            // Fills the inviterName and allianceName placeholders of the localized text.
            text = text.ProcessConstantString(new Dictionary<string, string>
            {
                {"inviterName", allianceInvite.InviterName},
                {"allianceName", allianceInvite.AllianceName}
            });

            PlayerActivityAllianceInviteEntryData entryData = new PlayerActivityAllianceInviteEntryData
            {
                AllianceInvite = allianceInvite,
                Timestamp = allianceInvite.SentTime,
                IsActionButtonEnabled = !_clientCache.IsInAlliance && _clientCache.CanJoinAlliance,
                IsActionButtonVisible = true,
                IsShowMoreButtonActive = false,
                Text = text,
                Color = ActivityLogColor.Positive,
                ActionButtonText = _localization.UITexts.JoinAllianceFromInviteButton
            };

            InitializeActivityLogEntry(entryData);
            _activityLogEntries.Add(entryData);
            return entryData;
        }

        public void Display()
        {
            // Negating CompareTo sorts newest first: entries from 11:00 and 10:00 come out as
            // 11:00, then 10:00.
            _activityLogEntries.Sort((entryData, logEntryData) => -entryData.Timestamp.CompareTo(logEntryData.Timestamp));
            
            _view.Display(_activityLogEntries.ToArray());
            
            // The unread badge is recomputed after every display.
            CheckNotificationCount();
        }

        private void HandleActivityLogButtonPressed()
        {
            // Opening the log updates the persisted time, rereads it into the field, and clears
            // the badge.
            _activityLogPersistence.UpdateLastCheckedTime();
            _lastCheckTime = _activityLogPersistence.GetLastCheckedTime();
            _view.SetNotificationCount(0);
        }

        private void CheckNotificationCount()
        {
            // Only entries strictly newer than the last check are counted.
            int count = 0;
            foreach (ActivityLogEntryData activityLogEntryData in _activityLogEntries)
            {
                // All messages newer than the lastCheckedTime count, as any unchecked messages are users to be notified about
                if (activityLogEntryData.Timestamp > _lastCheckTime)
                {
                    count++;
                }
            }
            
            _view.SetNotificationCount(count);
        }
        
        public void ResetLastCheckTime()
        {
            // Resets the persisted time and recounts the existing entries without rebuilding them.
            _activityLogPersistence.ResetLastCheckedTime();
            _lastCheckTime = _activityLogPersistence.GetLastCheckedTime();
            CheckNotificationCount();
        }

        /// <summary>
        /// Removes the same handlers the constructor and Initialize attached.
        /// </summary>
        public void Dispose()
        {
            _view.OnActivityLogButtonPressed -= HandleActivityLogButtonPressed;
            _view.OnActionButtonPress -= HandleActionButton;
            _view.OnDisabledActionButtonPress -= HandleDisabledActionButton;
            _view.OnExtraInfoButtonPress -= HandleExtraInfo;
            _view.OnReplayButtonPress -= HandleReplayButton;
            _mapAllianceStatusHandler.OnAllianceStatusAction -= HandleAllianceStatusChange;

            if (_playerPushChannel != null)
            {
                _playerPushChannel.AllianceInvitationReceived -= HandleAllianceInvitation;
            }

            Events.RemoveListener<PlayerBuildingFinishedConstructionEvent>(HandleBuildingConstructionFinished);
        }
    }
}
