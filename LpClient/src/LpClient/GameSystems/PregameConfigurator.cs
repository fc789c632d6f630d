/*
 * On Awake, installs the Unity logger factory and stops the device screen from going to sleep.
 */
using LpClient.Logging;
using UnityEngine;
using IxneBex.Logging.Common;

namespace LpClient.GameSystems
{
    public class PregameConfigurator : MonoBehaviour
    {
        private void Awake()
        {
            LogManager.SetLoggerFactory(new UnityLoggerFactory());
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
