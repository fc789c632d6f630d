/*
 * Applies the cached game configuration through Conf when the button handler runs.
 */
using Common.Constants;
using UnityEngine;

namespace LpClient.Combat
{
    public class GameConfigSetter : MonoBehaviour
    {
        public void OnButtonPress()
        {
            Conf.SetConfiguration(GameEvents.ClientCache.GameConfig);
        }
    }
}
