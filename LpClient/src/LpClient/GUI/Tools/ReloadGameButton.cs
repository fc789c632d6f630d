/*
 * Button target whose ReloadGame call asks the GameInitializer singleton to reload the game.
 */
using UnityEngine;

namespace LpClient.GUI.Tools
{
    public class ReloadGameButton : MonoBehaviour
    {
        public void ReloadGame()
        {
            Utility.Generic.SingletonMonoBehaviourSimple<GameSystems.GameInitializer>.Instance.ReloadGame();
        }
    }
}
