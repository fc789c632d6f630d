/*
 * Serializable bundle of one animation layer's Animator, repeater and renderers, set in the
 * inspector.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.PlanetTarget
{
    [System.Serializable]
    public class PlanetTargetAnimationLayer
    {
        public Animator Animator;
        public PlanetTargetAnimationRepeater Repeater;
        public Renderer[] Renderers;
    }
}
