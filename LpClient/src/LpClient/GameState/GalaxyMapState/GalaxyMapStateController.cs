/*
 * Controller for the galaxy map state. It restarts scene updating after a switch that skips
 * loading, and on leaving it hands the hiding of its scene containers and tutorial to a
 * MapEndEvent callback.
 */
using Common.Constants;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using LpClient.Utility;
using LpClient.Utility.Generic;

namespace LpClient.GameState.GalaxyMapState
{
    public class GalaxyMapStateController : BaseGameStateController
    {
        protected override float GameStateDefaultZoomLevel
        {
            get { return Conf.Instance.ZoomConstant.DefaultMapSceneZoom; }
        }

        public override void ActivateWithoutLoading()
        {
            base.ActivateWithoutLoading();
            SceneStarter.StartSceneUpdating();
        }


        /// <summary>
        /// The base deactivation is not called here. The containers stay on until the MapEndEvent
        /// callback runs.
        /// </summary>
        public override void Deactivate(GameState nextState)
        {
            Events.Fire(new MapEndEvent {CallBack = () =>
            {
                SceneContainers.SetState(false);
                ToggleTutorial(false);
            }});
        }


        protected override IGameStatePersistentLogic GeneratePersistentLogic()
        {
            return new GalaxyMapStatePersistentLogic();
        }

        /// <summary>
        /// Gesture parameters are reset first, then the main camera is zoomed to the map's default
        /// level from the config.
        /// </summary>
        protected override void ResetCamera()
        {
            CameraGestureInputHandler.InitParamaters();
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.ZoomMainCamera(GameStateDefaultZoomLevel);
        }
    }
}
