/*
 * Requests 60 frames per second from Unity, setting Application.targetFrameRate both in Awake and
 * again in Start.
 */
using UnityEngine;

namespace LpClient.GameSystems
{
    public class FrameRateController : MonoBehaviour
    {
        void Awake()
        {
            Application.targetFrameRate = 60;
        }

        void Start()
        {
            Application.targetFrameRate = 60;
        }
    }
}
