/*
 * Plays a short rise-and-grow animation when a building is selected, and pauses its idle effects
 * while it stays selected. Display switches each AbstractEffect in IdleEffects off on selection
 * and back on when the building is deselected. It then starts AnimateSelectedEffect with the
 * shared constants held by EffectController. The local position and scale captured in Awake are
 * restored when the animation ends and when the object is disabled.
 */
using System.Collections;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingComponents
{
    public class BuildingSelectedEffect : MonoBehaviour
    {
        /// <summary>
        /// Idle effects to suspend while selected; when left empty, Awake fills it with the
        /// AbstractEffect components on this object.
        /// </summary>
        public AbstractEffect[] IdleEffects;

        private Vector3 _originPos;
        private Vector3 _originScale;

        /// <summary>
        /// Stops a second selection from starting an overlapping animation.
        /// </summary>
        private bool _isAnimating;

        // Use this for initialization
        private void Awake()
        {
            _originPos = transform.localPosition;
            _originScale = transform.localScale;
            if (IdleEffects.Length == 0)
            {
                var selfIdleEffects = GetComponents<AbstractEffect>();
                if (selfIdleEffects != null && selfIdleEffects.Length > 0)
                {
                    IdleEffects = selfIdleEffects;
                }
            }
        }

        /// <summary>
        /// Restores the transform in case the object is disabled midway through the animation.
        /// </summary>
        private void OnDisable()
        {
            transform.localPosition = _originPos;
            transform.localScale = _originScale;
        }


        public void Display(bool isSelected)
        {
            foreach (var effect in IdleEffects)
            {
                // Idle effects run only while the building is not selected.
                effect.IsEffectActive = (!isSelected);
            }

            if (isSelected)
            {
                StartCoroutine(AnimateSelectedEffect(transform,
                    EffectController.Instance.SelectedEffectConstant));
            }
        }

        private IEnumerator AnimateSelectedEffect(Transform target,
            BuildingSelectedEffectConstant constant)
        {
            // A call made while an animation is playing ends at once, without restarting it.
            if (!_isAnimating)
            {
                _isAnimating = true;
                var nextPos = target.localPosition;
                var nextScale = target.localScale;

                var timer = 0f;

                while (timer < constant.EffectDuration)
                {
                    // Curves are sampled by normalized time: at 0.4 s of 0.8 s they are read at
                    // 0.5. The result replaces the local y outright rather than adding to the
                    // original y.
                    var offsetFloat = constant.RiseCurve.Evaluate(timer / constant.EffectDuration) *
                                      constant.RiseDistance;
                    nextPos.y = offsetFloat;
                    target.localPosition = nextPos;

                    var offsetScale = constant.ExpandCurve.Evaluate(timer / constant.EffectDuration) *
                                      constant.ExpandScale;
                    // Scale is uniform and absolute: a curve value of 1 with ExpandScale 1.15
                    // gives 1.15 on every axis.
                    nextScale = Vector3.one * offsetScale;
                    target.localScale = nextScale;
                    timer += Time.deltaTime;

                    yield return null;
                }
                // Snaps back to the values captured in Awake, since the loop may stop short of the
                // curves' end values.
                target.localPosition = _originPos;
                target.localScale = _originScale;

                _isAnimating = false;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Tuning for the selection animation; durations are in seconds.
    /// </summary>
    [System.Serializable]
    public class BuildingSelectedEffectConstant
    {
        public float EffectDuration = 0.8f;
        [Header("Expand Effect")]
        public float ExpandScale = 1.15f;
        public AnimationCurve ExpandCurve;

        [Header("Rise Effect")]
        public float RiseDistance = 0.2f;

        public AnimationCurve RiseCurve;
    }
}
