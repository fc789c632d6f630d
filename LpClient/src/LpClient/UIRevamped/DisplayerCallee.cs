/*
 * Base for popup displayers that keep the world-space button set as their Caller.
 */
using LpClient.GalaxyMap.UI;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public abstract class DisplayerCallee : MonoBehaviour
    {
        public GenericWorldSpaceButton Caller;
    }
}
