/*
 * Has empty OnDisable and OnDestroy handlers, so attaching it changes no behaviour.
 */
using UnityEngine;

namespace LpClient.Utility.DebugUtils
{
    public class OnDisableTrace : MonoBehaviour
    {
        private void OnDisable()
        {
        }

        private void OnDestroy()
        {
            
        }
    }
}
