/*
 * Restarts the "planetTargetAnim" state on the assigned Animator, on every Repeat call or just
 * once through RepeatOnce, using a state hash computed on the first Awake and shared by all
 * instances.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.PlanetTarget
{
    public class PlanetTargetAnimationRepeater : MonoBehaviour
    {
        private static readonly string AnimationName = "planetTargetAnim";
        private const int Layer = -1;

        public Animator Animator;
        public bool IsRepeated;

        private static int? _animationHash;

        private void Awake()
        {
            if (_animationHash.HasValue == false)
            {
                _animationHash = Animator.StringToHash(AnimationName);
            }
        }

        public void RepeatOnce()
        {
            if (IsRepeated == false)
            {
                Repeat();
                IsRepeated = true;
            }
        }

        public void Repeat()
        {
            // Layer -1 plays the first state with that hash in any layer, and normalized time 0
            // restarts it from the beginning.
            if (_animationHash != null)
                Animator.Play(_animationHash.Value, Layer, 0);
        }
    }
}
