/*
 * Component whose Start and Update hooks are empty, so it has no effect.
 */
using UnityEngine;

namespace LpClient.Combat.DebugAndTest
{
    public class LoadingTest : MonoBehaviour
    {
        private void Start()
        {
            
        }

        private void Update()
        {
            
        }
    }
}
