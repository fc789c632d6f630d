/*
 * Singleton that creates a Google Play handler in Awake and forwards connect calls to it.
 * IsProcessing reads false until Awake has run.
 */
using LpClient.Utility.Generic;

namespace LpClient.GameSystems.Social
{
    public class GameServiceController : SingletonMonoBehaviourSimple<GameServiceController>
    {
        private GameServiceHandler _gameServiceHandler;

        public bool IsProcessing { get { return _gameServiceHandler != null && _gameServiceHandler.IsProcessing; } }

        protected override void Awake()
        {
            base.Awake();

            _gameServiceHandler = new GooglePlayServiceHandler();
        }

        public void ConnectGameService()
        {
            // Relies on Awake having run, since the handler is created only there.
            _gameServiceHandler.ConnectGameService();
        }
    }
}
