/*
 * Base class for camera transitions. PerformTransition starts the subclass routine as a coroutine
 * on this component. TransitionTriggerPoint holds a per-instance float set in the inspector.
 */
using UnityEngine;
using System.Collections;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public abstract class Transition : MonoBehaviour
    {
        public float TransitionTriggerPoint;

        public void PerformTransition()
        {
            StartCoroutine(PerformSpecialTransitionRoutine());
        }

        protected abstract IEnumerator PerformSpecialTransitionRoutine();
    }
}
