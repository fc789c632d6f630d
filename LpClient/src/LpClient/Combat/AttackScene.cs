/*
 * Starts an attack. StartGame picks the game mode (the inspector value, or the cached combat mode
 * when it is None), builds it through GameModeFactory, and then positions the camera before
 * loading. Debug, replay-debug and tutorial modes skip the camera move and load at once; other
 * modes compute a focus distance from the selected galaxy object's type and lerp the camera there,
 * with LoadAttack as the completion callback. LoadAttack loads the mode, then initializes it with
 * the component initializer, shows its UI and starts it, in that order. The current mode is
 * cleared once it reports done, so StopVcr does nothing afterwards.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Combat;
using Common.Constants;
using Common.Constants.Event;
using LpClient.Alliance;
using LpClient.Combat.GameModes;
using LpClient.Combat.Initialization;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.NewInputSystem;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat
{
    public class AttackScene : MonoBehaviour
    {
        public AttackComponentInitializerComponent AttackComponentInitializerComponent;
        public global::Combat.GameMode GameMode;
        public GameObject UiContainer;
        public CameraGestureInputHandler CameraGestureInputHandler;

        GameModeBase _currentGameMode;

        public void StartGame(Action callBackLoadingFinished)
        {
            // The inspector value takes priority unless it is None; in that case the mode stored
            // in ClientCache is used.
            GameMode = GameMode == global::Combat.GameMode.None ? ClientCache.CombatGameMode : GameMode;

            var factory = new GameModeFactory();
            _currentGameMode = factory.CreateGameMode(GameMode);
            CombatLog.Debug("Starting attack");

            LerpTowardsCenter();

            // Clearing the field when the mode finishes lets StopVcr skip a mode that is no longer
            // active.
            _currentGameMode.OnGameModeDone += (s, e) =>
            {
                _currentGameMode = null;
            };

            // Called once LerpTowardsCenter returns; the mode's loading may still be pending,
            // because it completes through callbacks.
            callBackLoadingFinished();
        }

        void LerpTowardsCenter()
        {
            // These modes load straight away, without moving the camera or reading the selected
            // galaxy object.
            if (_currentGameMode.GameMode == global::Combat.GameMode.NormalAttackDebugWithUi ||
               _currentGameMode.GameMode == global::Combat.GameMode.ReplayRemoteDebug ||
               _currentGameMode.GameMode == global::Combat.GameMode.ReplayLocalDebug ||
               _currentGameMode.GameMode == global::Combat.GameMode.EventTutorial ||
               _currentGameMode.GameMode == global::Combat.GameMode.TutorialFirstOverseer
               )
            {
                LoadAttack();
                return;
            }

            var targetType = (GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type;
            var targetId = ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId;

            float playerBound;
            // With a created player, the focus distance is the target's radius taken from
            // configuration; otherwise it comes from GestureParametersController.
            if (ClientCache.IsPlayerCreated)
            {
                switch (targetType)
                {
                    case GalaxyObjectType.AsteroidField:
                    case GalaxyObjectType.Bots:
                    case GalaxyObjectType.Player:
                        playerBound = Conf.Instance.PlanetConstant.AsteroidRingRadius;
                        break;

                    case GalaxyObjectType.EventObject:
                        // Event radius lookup: sub-type constant, then the content whose id
                        // matches the cached event's ContentId, then that content's building
                        // layout radius. The cached event's ContentId must exist among the
                        // sub-type's contents.
                        var eventSubConstant = Conf.Instance.GetEventSubTypeConstant((CommonData.TypeEnums.Events.EventSubType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.SubType);
                        var eventCache = ClientCache.EventCache.GetEventDataCache(targetId);
                        var eventCommon = eventCache.GetPotentiallyStale();
                        EventContentConstant eventContentConstant = eventSubConstant.EventContents.FirstOrDefault(e => e.ContentId == eventCommon.ContentId);
                        EventLayoutConstant eventLayoutConstant = Conf.Instance.GetEventLayoutConstant(eventContentConstant.BuildingLayoutId);
                        playerBound = eventLayoutConstant.Radius;
                        break;

                    case GalaxyObjectType.AllianceStation:
                        var allianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;
                        var alliance = ClientCache.AllianceCache.GetAllianceData(allianceId);
                        var station = alliance.GetStationById(targetId);
                        // First throws if no station constant has the station's sub type. Radius
                        // is indexed by level, so a level 2 station reads Radius[2] and the array
                        // needs an entry for every level.
                        var allianceStationConstant = Conf.Instance.AllianceStations.First(s => (byte)s.Type == station.SubType);
                        playerBound = allianceStationConstant.Radius[station.Level];
                        break;

                    case GalaxyObjectType.Relic:
                        playerBound = Conf.Instance.RelicConstant.BuildRadius;
                        break;

                    default:
                        // Any other target type throws before the camera moves.
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                playerBound = GestureParametersController.GetPlayerBound();
            }

            // The focus point lies along the camera's direction at playerBound distance; replays
            // focus on the origin instead.
            var position = NewInputController.GetCameraDirectionInWorldSpace() * playerBound;
            if (GameMode == global::Combat.GameMode.Replay)
            {
                position = Vector2.zero;
            }

            // LoadAttack is the lerp's completion callback, so loading waits until the camera
            // arrives.
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(
                position,
                Conf.Instance.ZoomConstant.AttackFocuserSpeed,
                Conf.Instance.ZoomConstant.MaxBuildingZoom, true, LoadAttack);
        }

        void LoadAttack()
        {
            // Initialize, DisplayUi and StartGame run only inside Load's callback, after loading
            // has completed.
            _currentGameMode.Load(() =>
            {
                //initialize for scene injection
                _currentGameMode.Initialize(AttackComponentInitializerComponent);

                _currentGameMode.DisplayUi();
                _currentGameMode.StartGame();
            });
        }

        public void StopVcr()
        {
            if (_currentGameMode != null)
            {
                _currentGameMode.Vcr.StopRecording();
            }
        }
    }
}
