/*
 * Sets the global Log.AllowLogging flag on Awake: from the inspector-set AllowLogging field in
 * test environments, and off elsewhere.
 */
using LpClient.ClientLogic;
using LpClient.Logging;
using UnityEngine;

namespace LpClient.GameSystems
{
    public class LoggingController : MonoBehaviour
    {
        public bool AllowLogging;

        private void Awake()
        {
            //disabled to optimize performance
            if (EnvironmentLogic.IsTestEnviroment == true)
            {
                Log.AllowLogging = AllowLogging;
            }
            else
            {
                Log.AllowLogging = false;
            }
        }
    }
}
