/*
 * Answers BuildSceneStartEvent with made-up local data for development instead of network data. On
 * the event it loads a custom configuration, then fabricates a debug owner, a target alliance
 * station with three buildings and the station's state. Each is passed to the event through
 * RaiseCallBack. A coroutine checks five completion flags once per frame and invokes the event's
 * EventLoadingComplete when all are set or when the timer passes TimeOutDuration, whichever
 * happens first.
 */
using System;
using System.Collections;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.GameSystems;
using LpClient.Network;
using UnityEngine;
using Object = System.Object;


namespace LpClient.GameEvents.Subscribers.Scene
{
    public class BuildSceneStartSubscriberLocalData : MonoBehaviour
    {
        /// <summary>
        /// Set by debugAllianceStation as each kind of data is handed over; checkEventComplete
        /// waits for all five.
        /// </summary>
        private bool _loadPlayerInfo;
        private bool _loadBuildingComplete;
        private bool _loadUnitsComplete;
        private bool _loadPersonalBoostComplete;
        private bool _loadStationInfoComplete;
        private InheritedGameEvents.SceneEvents.BuildSceneStartEvent _event;

        [Header("Local Mockup Data")]
        public float TimeOutDuration = 5;

        /// <summary>
        /// Accumulates frame time inside checkEventComplete and is compared against
        /// TimeOutDuration.
        /// </summary>
        private float _timer = 0;
        public string CustomConfigName = string.Empty;

        /// <summary>
        /// Awake runs even when the component is disabled, so this check keeps a disabled copy from
        /// answering the event.
        /// </summary>
        private void Awake()
        {
            if (enabled)
            {
                Events.AddListener<InheritedGameEvents.SceneEvents.BuildSceneStartEvent>(HandleBuildSceneStartEvent);
            }
        }

        private void OnDisable()
        {
            if (enabled)
            {
                Events.RemoveListener<InheritedGameEvents.SceneEvents.BuildSceneStartEvent>(HandleBuildSceneStartEvent);
            }
        }

        #region local development

        private void HandleBuildSceneStartEvent(InheritedGameEvents.SceneEvents.BuildSceneStartEvent e)
        {
            _event = e;
            // Reuses a ConfigurationLoader already on this GameObject, or adds one.
            var loader = GetComponent<ConfigurationLoader>();
            if (loader == null)
            {
                loader = gameObject.AddComponent<ConfigurationLoader>();
            }

            // The data is built only after the configuration has loaded, whatever the success flag
            // says, because the target's TotalXP is read from Conf.
            loader.OnConfigLoaded += (delegate (bool s)
            {
                debugAllianceStation();
            });
            loader.LoadCustomConfig(CustomConfigName);
            // The coroutine is started by name, so this string must match the coroutine method's
            // name exactly.
            StartCoroutine("checkEventComplete");
        }

        private IEnumerator checkEventComplete()
        {
            // Example: with the default 5 s timeout and no data arriving, the loop yields every
            // frame until _timer exceeds 5, then completes the event regardless.
            while (!_loadBuildingComplete || !_loadUnitsComplete || !_loadPersonalBoostComplete || !_loadPlayerInfo || !_loadStationInfoComplete)
            {
                if (_timer > TimeOutDuration)
                {
                    break;
                }
                _timer += Time.deltaTime;
                yield return null;
            }
            print("load complete");
            _event.EventLoadingComplete.Invoke();
            // Clears only the buildings flag, so a later run of the coroutine waits until
            // debugAllianceStation sets it again.
            _loadBuildingComplete = false;
        }

        private void debugAllianceStation()
        {
            debugAllianceStation(_event);
        }

        /// <summary>
        /// Sends the player, building and station data in that order. The first two flags are set
        /// before their callbacks are raised and the last three at the end, so once this method
        /// returns all five flags are set.
        /// </summary>
        private void debugAllianceStation(InheritedGameEvents.SceneEvents.BuildSceneStartEvent e)
        {
            var allianceId = Guid.NewGuid();

            //Debugger as owner player
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
            {
                Level = 1,
                Type = (byte)GalaxyObjectType.AllianceStation,
                SubType = (byte) AllianceStationType.Diplomacy
            };

            // The debug owner gets a fresh Id and the new alliance Id, so it belongs to the same
            // alliance as the station below.
            ClientCache.OwnPlayer = (PlayerInfo)new PlayerCommon
            {
                Id = Guid.NewGuid(),
                TotalXP = 100,
                AllianceId = allianceId,
                Name = "Debugger"
            };

            //Target Player
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
            {
                TargetId = new Guid(),
                Type = (byte)GalaxyObjectType.AllianceStation,
                SubType = (byte) AllianceStationType.Diplomacy,
                Level = 1
            };

            // The target player stands in for the station. Its Id matches the selected object's
            // TargetId, its name is the name of the station subtype, and its XP is the threshold
            // for the station's level, read from Conf.
            var playerCommon = new PlayerCommon
            {
                Id = ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId,
                Name = ((AllianceStationType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.SubType).ToString(),
                TotalXP = Conf.Instance.PlayerConstant.LevelThreshold[ClientCache.CurrentSelectedNewGalaxyObjectCommon.Level]
            };


            _loadPlayerInfo = true;
            e.RaiseCallBack(typeof(PlayerCommon), true, playerCommon);

            //Buildings
            _loadBuildingComplete = true;

            // A level-1 refinery at the origin and two level-4 cannons placed symmetrically at
            // (-5, 5) and (5, 5).
            var buildings = new[]
            {
                new BuildingCommon { Id = Guid.NewGuid(), Level = 1, PositionX = 0, PositionY = 0, Type = (byte) BuildingType.Refinery},
                new BuildingCommon { Id = Guid.NewGuid(), Level = 4, PositionX = -5, PositionY = 5, Type = (byte) BuildingType.Cannon},
                new BuildingCommon { Id = Guid.NewGuid(), Level = 4, PositionX = 5, PositionY = 5, Type = (byte) BuildingType.Cannon},
            };

            e.RaiseCallBack(typeof(BuildingCommon[]), true, buildings);
            // A completed station in the same alliance, whose repair began ten seconds before now.
            var allianceStation = new AllianceStationCommon
            {
                Id = Guid.NewGuid(),
                Level = 1,
                AllianceId = allianceId,
                State = (int)AllianceStationState.Complete,
                RepairStartedTime = DateTime.UtcNow - TimeSpan.FromSeconds(10)
            };

            e.RaiseCallBack(typeof(AllianceStationCommon), true, allianceStation);
            _loadPersonalBoostComplete = true;
            _loadUnitsComplete = true;
            _loadStationInfoComplete = true;
        }
        #endregion
    }
}
