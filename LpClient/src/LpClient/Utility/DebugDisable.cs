/*
 * MonoBehaviour with empty OnEnable and OnDisable handlers; it does nothing when its object is
 * enabled or disabled.
 */
using UnityEngine;

namespace LpClient.Utility
{
    public class DebugDisable : MonoBehaviour
    {
        void OnEnable()
        {
        }

        void OnDisable()
        {
        }
    }
}
