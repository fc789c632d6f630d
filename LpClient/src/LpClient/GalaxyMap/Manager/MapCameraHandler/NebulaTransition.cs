/*
 * Base class for transitions that instantiate the NebulaEffect prefab set in the inspector.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public abstract class NebulaTransition : Transition
    {
        public GameObject NebulaEffect;
    }
}
