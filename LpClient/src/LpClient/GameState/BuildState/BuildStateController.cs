/*
 * Build game state: uses the configured build-scene zoom and BuildStatePersistentLogic and
 * inherits all activation behaviour from BaseGameStateController.
 */
using Common.Constants;

namespace LpClient.GameState.BuildState
{
    public class BuildStateController : BaseGameStateController
    {
        protected override float GameStateDefaultZoomLevel {
            get { return Conf.Instance.ZoomConstant.DefaultBuildSceneZoom; }
        }

        protected override IGameStatePersistentLogic GeneratePersistentLogic()
        {
            return new BuildStatePersistentLogic();
        }
    }
}
