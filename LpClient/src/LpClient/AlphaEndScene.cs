/*
 * Scene component whose Start method does nothing.
 */
using UnityEngine;

namespace LpClient
{
    public class AlphaEndScene : MonoBehaviour
    {
        private void Start()
        {
        }
    }
}
