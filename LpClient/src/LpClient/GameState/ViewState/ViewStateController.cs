/*
 * Controller for the view state, with the view's default zoom and its own persistent logic. When
 * leaving for the attack state, it hides the main UI and every scene container except the one
 * named ViewStatePersistent, instead of running the base deactivation.
 */
using LpClient.GameEvents;
using LpClient.GameState.BuildState;
using LpClient.Utility;

namespace LpClient.GameState.ViewState
{
    public class ViewStateController : BaseGameStateController
    {
        protected override IGameStatePersistentLogic GeneratePersistentLogic()
        {
            return new ViewStatePersistentLogic();
        }

        protected override float GameStateDefaultZoomLevel
        {
            get { return Common.Constants.Conf.Instance.ZoomConstant.DefaultViewSceneZoom; }
        }

        public override void Deactivate(GameState nextState)
        {
            if (nextState == GameState.Attack)
            {
                DisableAllExceptPersistent();
            }
            else
            {
                base.Deactivate(nextState);
            }
        }

        private void DisableAllExceptPersistent()
        {
            MainUiRoot.gameObject.SetActive(false);
            foreach (var container in SceneContainers)
            {
                if (!container.name.Equals("ViewStatePersistent"))
                {
                    container.SetState(false);
                }
            }
        }
    }
}
