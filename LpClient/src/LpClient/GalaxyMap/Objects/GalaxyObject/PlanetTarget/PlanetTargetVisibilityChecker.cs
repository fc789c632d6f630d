/*
 * Reacts to this object's renderer leaving or entering camera view. Leaving pauses every animator
 * of the controller's active target animation and then reports the object invisible. Entering
 * reports it visible first and then resumes those animators.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.PlanetTarget
{
    public class PlanetTargetVisibilityChecker : MonoBehaviour
    {
        public PlanetTargetAnimationController PlanetTargetAnimationController;

        private void OnBecameInvisible()
        {
            // Nothing happens while the object is inactive in the hierarchy; the visible callback
            // has no such check.
            if (gameObject.activeInHierarchy == false) return;
            if (PlanetTargetAnimationController.ActivePlanetTargetAnimator != null)
            {
                foreach (var p in PlanetTargetAnimationController.ActivePlanetTargetAnimator.PlanetTargetAnimationLayers)
                {
                    p.Animator.enabled = false;
                }
            }
            
            PlanetTargetAnimationController.UpdateTargetGraphics(false);
        }

        private void OnBecameVisible()
        {
            PlanetTargetAnimationController.UpdateTargetGraphics(true);

            if (PlanetTargetAnimationController.ActivePlanetTargetAnimator != null)
            {
                foreach (var p in PlanetTargetAnimationController.ActivePlanetTargetAnimator.PlanetTargetAnimationLayers)
                {
                    p.Animator.enabled = true;
                }
            }
        }
    }
}
