/*
 * Holds the client's shared session state in static properties: the local player, buildings,
 * selected galaxy object, attack and replay data, configuration and the per-session caches. Some
 * accessors do work beyond storing a value. IsPlayerCreated loads its flag from persistent storage
 * once and writes it back on every change. OwnPlayer fires position-change events when the home
 * coordinate moves. Every read of OwnBuildings first runs the construction check. Reset rebuilds
 * the caches for a new session; because it constructs an EditModeStationCache, which registers
 * with Events, Events.InitializeInstance must run first or Reset throws InvalidOperationException.
 */
#region DLLS

using System;
using System.Linq;
using System.Collections.Generic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Combat;
using Common.Constants;
using Common.NetworkCodes;
using Common.Logic;
using LpClient.Achievement;
using LpClient.Alliance;
using LpClient.DailyReward;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.LoadScene;
using LpClient.Tutorial;
using LpClient.Tutorial.TutorialChecker;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using TableStorageAccess;
using LpClient.GameEvents.Caches;
using LpClient.GameEvents.Subscribers;
using LpClient.Event;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameState;
using LpClient.GameSystems;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Player;
using UnityEngine;
#endregion

namespace LpClient.GameEvents
{
    public class ClientCache
    {
        /// <summary>
        /// Persistent-storage key under which IsPlayerCreated is loaded and saved.
        /// </summary>
        public const string TutorialCompletionDataKey = "HasCompletedTutorial";

        /// <summary>
        /// Null means the flag has not been read from storage yet; after the first read or write it
        /// holds the value in memory.
        /// </summary>
        private static bool? _isPlayerCreated;

        public static InitialDataCommon InitialData { get; set; }
        public static CheckpointManager CheckpointManager { get; set; }

        public static bool IsPlayerCreated
        {
            get
            {
                // Only the first read goes to PersistentData; later reads return the in-memory
                // value until the setter replaces it.
                if (!_isPlayerCreated.HasValue)
                {
                    _isPlayerCreated = PersistentData.LoadData<bool>(TutorialCompletionDataKey);
                }
                return _isPlayerCreated.Value;
            }
            set
            {
                // The in-memory value is updated before subscribers are notified, so subscribers
                // that read IsPlayerCreated during UpdateSubscribers see the new value; the value
                // is then persisted.
                _isPlayerCreated = value;
                // The subscriber manager may not exist yet, in which case notification is skipped
                // but the value is still saved.
                if (SubscribersManager.Instance != null)
                {
                    SubscribersManager.Instance.UpdateSubscribers();
                }
                PersistentData.SaveData(TutorialCompletionDataKey, value);
            }
        }

        public static bool IsPlayerFirstSession { get; set; }

        public static Dictionary<Guid, FriendCacheData> CachedFriends = new Dictionary<Guid, FriendCacheData>();

        public static AllianceCache AllianceCache { get; private set; }

        public static AllianceGemDonationCache GemDonationCache { get; private set; }

        public static EditModeStationCache EditModeCache { get; private set; }


        public static EventCache EventCache { get; private set; }

        public static ResourceGroupConstant CurrentVictoryLoot { get; set; }

        public static AttackCache AttackCache { get; set; }

        public static Guid CurrentBattleId { get; set; }

        public static GameMode CombatGameMode { get; set; }

        public static PlayerAttackStartCommon PlayerAttackStartCommon { get; set; }

        public static AllianceAttackStartCommon AllianceAttackStartCommon { get; set; }

        public static AiAttackStartCommon AiAttackStartCommon { get; set; }

        public static EventAttackStartCommon EventAttackStartCommon { get; set; }

        public static AttackCommon LastAttackCommon { get; set; }

        public static ReplayCommon LastReplayCommon { get; set; }

        public static Configuration LastReplayConfig { get; set; }

        public static Configuration GameConfig { get; set; }

        public static EndAiAttackResultCommon EndAiAttackResult { get; set; }

        public static EndAttackResponseCommon EndAttackResponse { get; set; }

        private static PlayerInfo _ownPlayer;

        public static PlayerInfo CurrentSelectedPlayer { get; set; }

        public static GalaxyPositionData CurrentSelectedGalaxyObjectCoordinate { get; set; }

        public static NewGalaxyObjectCommon CurrentSelectedNewGalaxyObjectCommon { get; set; }

        public static Guid CurrentSelectedGalaxyObjectAllianceId { get; set; }

        /// <summary>
        /// Last home coordinate seen by the OwnPlayer setter; each non-null assignment compares the
        /// new player's position against it to detect a planet move.
        /// </summary>
        private static GalaxyPositionData _previousOwnPlayerHomeCoordinate;
        public static PlayerInfo OwnPlayer
        {
            get
            {
                return _ownPlayer;
            }
            set
            {
                _ownPlayer = value;

                //save planet move if happened
                if (_ownPlayer != null && _ownPlayer.GalaxyPositionData.IsSameCoordinate(_previousOwnPlayerHomeCoordinate) == false)
                {
                    _previousOwnPlayerHomeCoordinate = _ownPlayer.GalaxyPositionData.MakeDeepCopy();
                    Events.Fire(new PlayerGalaxyPositionChangeEvent());
                    Events.Fire(new OverseerGalaxyPositionShouldChangeEvent());
                }
            }
        }
        public static OwnPlayerManager OwnPlayerManager { get; set; }

        public static OwnBuildingManager OwnBuildingManager { get; set; }

        public static DailyRewardController DailyRewardController { get; set; }

        public static AchievementController AchievementController { get; set; }

        public static ScoutedObjectCache OwnScoutedObjects { get; private set; }

        public static CapturedPlanetCache OwnCapturedPlanets { get; private set; }

        public static BuildingCommon OwnBuildingCommonPlanet
        {
            // Returns the first building whose Type byte equals BuildingType.Planet, or null when
            // the list is unset or holds no planet.
            get { return _ownBuildings != null ? _ownBuildings.FirstOrDefault(b => b.Type == (byte)BuildingType.Planet) : null; }
        }

        private static List<BuildingCommon> _ownBuildings;

        public static List<BuildingCommon> OwnBuildings
        {
            get
            {
                // Read once so the construction check and the completion callback use the same
                // instant.
                var serverTime = ServerTime.UtcNow;
                // Every read of OwnBuildings runs this check; each building the logic reports is
                // handed to the building manager with that same server time, so a plain read can
                // trigger completion handling before the list is returned.
                BuildingConstructionLogic.CheckBuildings(_ownBuildings, serverTime,
                    common =>
                    {
                        BuildingSystem.Building.BuildingManager.instance.OnFinishedBuildingConstruction(common, serverTime);
                    }
                );
                return _ownBuildings;
            }
            set { _ownBuildings = value; }
        }

        public static bool IsInAlliance
        {
            // OwnPlayer must be set before this is read; after Reset it is null and the access
            // throws NullReferenceException.
            get { return OwnPlayer.AllianceId != Guid.Empty; }
        }

        public static StorageEnvironmentType Environment { get; set; }
        public static bool CurrentScoutExpendedDrone { get; set; }
        public static DateTime LastOnlineTimeStamp { get; set; }

        public static GalaxyPositionData NewHomeLocation { get; set; }

        /// <summary>
        /// Clears the per-session state and replaces the caches with fresh instances. The old
        /// AttackCache is disposed before it is replaced. Some settable properties, such as
        /// InitialData, GameConfig and OwnBuildings, are left as they are.
        /// </summary>
        public static void Reset()
        {
            CheckpointManager = null;
            // Goes through the OwnPlayer setter; with a null value no position events fire.
            OwnPlayer = null;

            EventCache = new EventCache();
            OwnScoutedObjects = new ScoutedObjectCache();
            OwnCapturedPlanets = new CapturedPlanetCache();
            DailyRewardController = null;

            CurrentSelectedPlayer = null;

            // Cleared in place, so any code holding a reference to the dictionary sees it empty.
            CachedFriends.Clear();

            if (AttackCache != null)
            {
                AttackCache.Dispose();
            }
            AttackCache = new AttackCache();

            EditModeCache = new EditModeStationCache();

            AllianceCache = new AllianceCache();
            GemDonationCache = new AllianceGemDonationCache();
            IsPlayerFirstSession = false;

            // Cleared last because the OwnPlayer = null assignment above does not reset the stored
            // coordinate.
            _previousOwnPlayerHomeCoordinate = null;
        }
    }
}
