/*
 * Sets the camera gesture handler's zoom limits and pan bounds for the current view. On the galaxy
 * map it applies map zoom only. Elsewhere it either uses a caller-given bound, or applies building
 * zoom and derives the bound from the type of the currently selected galaxy object. Each derived
 * bound is a radius from Conf plus the deployment circle thickness, written through
 * SetCameraBound. The public static Get…Bound methods expose the same numbers to other code.
 */
using System.Linq;
using LpClient.GameEvents;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient.Combat;
using LpClient.Event;
using LpClient.NewInputSystem;
using UnityEngine;

namespace LpClient.GameSystems
{
    public class GestureParametersController
    {
        private readonly CameraGestureInputHandler _gestureHandler;
        
        public GestureParametersController(CameraGestureInputHandler gestureHandler)
        {
            _gestureHandler = gestureHandler;
        }

        private static float DeploymentCircleThickness => Conf.Instance.CombatConstant.DeploymentCircleThickness;

        private static float DistanceFromAsteroidToDeploymentCircle =>
            Conf.Instance.CombatConstant.DistanceFromAsteroidToDeploymentCircle;

        /// <summary>
        /// A given maxDistance changes only the bound and leaves zoom limits as they were. With no
        /// maxDistance and no selected object, nothing changes. A selected type outside the switch
        /// gets building zoom but keeps its old bound.
        /// </summary>
        public void SetParams(float? maxDistance = null)
        {
            if (GameState.GameStateManager.Instance.CurrentState() == GameState.GameState.GalaxyMap)
            {
                SetMapZoom();
            }
            else
            {
                if (maxDistance == null)
                {
                    if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null)
                    {
                        SetNormalZoom();

                        switch ((GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type)
                        {
                            case GalaxyObjectType.Own:
                            {
                                SetPlayerBound();
                                break;
                            }
                            case GalaxyObjectType.Bot:
                            {
                                SetBotsBound();
                                break;
                            }
                            case GalaxyObjectType.Event:
                            {
                                SetEventBound();
                                break;
                            }
                            case GalaxyObjectType.Station:
                            {
                                SetStationBound();
                                break;
                            }
                            case GalaxyObjectType.Relic:
                            {
                                SetRelicBound();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    SetCameraBound(maxDistance.Value);
                }
            }
        }

        /// <summary>
        /// Returns the same value SetRelicBound applies; for example, a build radius of 30 and a
        /// thickness of 2 give 32.
        /// </summary>
        public static float GetRelicBound()
        {
            var relicRadius = Conf.Instance.RelicConstant.BuildRadius;
            var maxDistance = relicRadius + DeploymentCircleThickness;
            return maxDistance;
        }

        private void SetRelicBound()
        {
            var relicRadius = Conf.Instance.RelicConstant.BuildRadius;
            var maxDistance = relicRadius + DeploymentCircleThickness;
            SetCameraBound(maxDistance);
        }

        private void SetNormalZoom()
        {
            _gestureHandler.minZoomSize = Conf.Instance.ZoomConstant.MinBuildingZoom;
            _gestureHandler.maxZoomSize = Conf.Instance.ZoomConstant.MaxBuildingZoom;
            _gestureHandler.MinZoomSizeSpring = Conf.Instance.ZoomConstant.MinBuildingZoomSpring;
            _gestureHandler.MaxZoomSizeSpring = Conf.Instance.ZoomConstant.MaxBuildingZoomSpring;
            _gestureHandler.SpringTimeBase = Conf.Instance.ZoomConstant.BuildingZoomSpringTime;
        }

        private void SetMapZoom()
        {
            _gestureHandler.minZoomSize = Conf.Instance.ZoomConstant.MinMapZoom;
            _gestureHandler.maxZoomSize = Conf.Instance.ZoomConstant.MaxMapZoom;
            _gestureHandler.MinZoomSizeSpring = Conf.Instance.ZoomConstant.MinMapZoomSpring;
            _gestureHandler.MaxZoomSizeSpring = Conf.Instance.ZoomConstant.MaxMapZoomSpring;
            _gestureHandler.SpringTimeBase = Conf.Instance.ZoomConstant.MapZoomSpringTime;
        }

        #region Station
        /// <summary>
        /// Requires a selected object. A station's radius is indexed by its Level, so Level must be
        /// within the Radius array. Relics get the relic bound, and any other type gets 0.
        /// </summary>
        public static float GetStationBound()
        {
            var stationObj = ClientCache.CurrentSelectedNewGalaxyObjectCommon;

            if ((GalaxyObjectType)stationObj.Type == GalaxyObjectType.Station)
            {
                var stationDataConstant = Conf.Instance.GetStationConstant((AllianceStationType) stationObj.SubType);
                int radius = stationDataConstant.Radius[stationObj.Level];
                 var maxDistance = radius + DeploymentCircleThickness;
                return maxDistance;
            }
            
            if ((GalaxyObjectType)stationObj.Type == GalaxyObjectType.Relic)
            {
                var relicRadius = Conf.Instance.RelicConstant.BuildRadius;
                var maxDistance = relicRadius + DeploymentCircleThickness;
                return maxDistance;
            }

            return 0f;
        }
        
        private void SetStationBound()
        {
            var bound = GetStationBound();
            SetCameraBound(bound);
        }
        #endregion

        #region Event

        /// <summary>
        /// Resolves the radius in steps: the event's subtype constant, then the cached event data
        /// for the selected TargetId, then the content entry with matching ContentId, then that
        /// content's building layout. It assumes every step finds a match.
        /// </summary>
        private static float GetEventBound()
        {
            var eventCommon = ClientCache.CurrentSelectedNewGalaxyObjectCommon;
            var eventDataConstant = Conf.Instance.GetEventSubTypeConstant((EventSubType) eventCommon.SubType);
            EventDataCache cache = ClientCache.EventCache.GetEventDataCache(eventCommon.TargetId);
            var eventCommonData = cache.GetPotentiallyStale();
            var eventContentConstant = eventDataConstant.EventContents.FirstOrDefault(e => e.ContentId == eventCommonData.ContentId);
            var buildingLayout = Conf.Instance.GetEventLayoutConstant(eventContentConstant.BuildingLayoutId);
            float radius = buildingLayout.Radius;

            var maxDistance = radius + DeploymentCircleThickness;
            return maxDistance;
        }

        private void SetEventBound()
        {
            var bound = GetEventBound();
            SetCameraBound(bound);
        }

        #endregion

        #region Bots
        /// <summary>
        /// Before a player is created, the tutorial ring is used with 8 extra units. For example, a
        /// ring of 100, a circle distance of 10 and a thickness of 5 give 115 for a created player
        /// and 123 in the tutorial.
        /// </summary>
        public static float GetBotsBound()
        {
            var largestRadius = ClientCache.IsPlayerCreated
                ? Conf.Instance.PlanetConstant.AsteroidRingRadius + DistanceFromAsteroidToDeploymentCircle
                : Conf.Instance.TutorialConstant.AsteroidRingRadius + DistanceFromAsteroidToDeploymentCircle + 8.0f;
            var maxDistance = largestRadius + DeploymentCircleThickness;
            return maxDistance;
        }

        private void SetBotsBound()
        {
            var bound = GetBotsBound();
            SetCameraBound(bound);
        }
        #endregion

        #region Player
        /// <summary>
        /// Uses the planet ring even when no player is created, unlike GetBotsBound.
        /// </summary>
        public static float GetPlayerBound()
        {
            var largestRadius = Conf.Instance.PlanetConstant.AsteroidRingRadius + DistanceFromAsteroidToDeploymentCircle;
            var maxDistance = largestRadius + DeploymentCircleThickness;
            return maxDistance;
        }

        private void SetPlayerBound()
        {
            var bound = GetPlayerBound();
            SetCameraBound(bound);
        }
        #endregion

        /// <summary>
        /// The handler derives the bound height from the new width, and the pivot is reset to the
        /// world origin, so every bound is centred there.
        /// </summary>
        private void SetCameraBound(float boundWidth, float extraPadding = 0)
        {
            _gestureHandler.boundWidth = boundWidth + extraPadding;
            _gestureHandler.SetBoundHeightBasedOnBoundWidth();
            _gestureHandler.BoundPivot = Vector3.zero;
        }
    }
}
