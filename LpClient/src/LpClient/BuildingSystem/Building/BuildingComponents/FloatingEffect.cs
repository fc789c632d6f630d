/*
 * Makes an object bob up and down and wobble from time to time while the game is not in the Attack
 * state. StartEffect launches Countdown, which waits a random time between the configured minimum
 * and maximum. It then starts one AnimateFloatingEffect pass and a fresh Countdown, so the cycle
 * repeats until StopEffect calls StopAllCoroutines. The wait bounds come from Conf and the motion
 * settings from EffectController, both read live on each access. Each pass records the transform's
 * current pose and returns it there when it finishes or is stopped.
 */
using System.Collections;
using Common.Constants;
using LpClient.GameState;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingComponents
{
    public class FloatingEffect : AbstractEffect
    {

        /// <summary>
        /// Pose captured at the start of each animation pass; StopAnimating restores it.
        /// </summary>
        private Vector3 _originPos;
        private Quaternion _originRotation;

        private bool _isFloating;
        /// <summary>
        /// Last started animation coroutine. It is non-null once any pass has started, which is
        /// what lets StopAnimating restore the pose.
        /// </summary>
        private Coroutine _animCoroutine;

        private float MinInterval
        {
            get { return Conf.Instance.BuildingEffectConstant.MinBuoyancyInterval; }
        }

        private float MaxInterval
        {
            get { return Conf.Instance.BuildingEffectConstant.MaxBuoyancyInterval; }
        }


        public float Duration
        {
            get { return EffectController.Instance.FloatingEffectConstant.Duration; }
        }

        public float Radius
        {
            get { return EffectController.Instance.FloatingEffectConstant.Radius; }
        }

        public AnimationCurve FloatCurve
        {
            get { return EffectController.Instance.FloatingEffectConstant.FloatCurve; }
        }

        public float Angle
        {
            get { return EffectController.Instance.FloatingEffectConstant.Angle; }
        }

        public AnimationCurve ShakeCurve
        {
            get { return EffectController.Instance.FloatingEffectConstant.ShakeCurve; }
        }

        /// <summary>
        /// Skips starting when no state is active yet or during Attack.
        /// </summary>
        private void OnEnable()
        {
            if (GameStateManager.Instance != null
                && GameStateManager.Instance.CurrentState() != GameState.GameState.None
                && GameStateManager.Instance.CurrentState() != GameState.GameState.Attack)
            {
                StartEffect();
            }
        }

        private void OnDisable()
        {
            StopEffect();
        }

        private IEnumerator Countdown(float offset)
        {
            // The offset shortens only this wait; the recursive call passes 0. With bounds 2 and 5
            // and an offset of -1.5, the first wait lies between 0.5 and 3.5 seconds.
            var timer = Random.Range(MinInterval, MaxInterval) + offset;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            StartAnimating(transform);
            // Each countdown starts the next one before ending, which gives an endless chain.
            StartCoroutine(Countdown(0f));
            yield return null;
        }


        private void StartAnimating(Transform target)
        {
            _animCoroutine = StartCoroutine(AnimateFloatingEffect(target));
        }

        private void StopAnimating()
        {
            if (_animCoroutine != null)
            {
                StopCoroutine(_animCoroutine);
                transform.localPosition = _originPos;
                transform.localRotation = _originRotation;
                _isFloating = false;
            }
        }

        private IEnumerator AnimateFloatingEffect(Transform target)
        {
            // If a pass is still running when the next countdown ends, the new pass does nothing.
            if (!_isFloating)
            {
                _isFloating = true;
                _originPos = target.localPosition;
                _originRotation  = target.localRotation;
                var nextPos = target.localPosition;
                var nextRotation = target.localRotation;

                var timer = 0f;

                while (timer < Duration)
                {
                    var offsetFloat = FloatCurve.Evaluate(timer / Duration) * Radius;
                    // The vertical offset is relative to the captured start height and scaled by
                    // Radius.
                    nextPos.y = _originPos.y + offsetFloat;
                    target.localPosition = nextPos;

                    var offsetShake = ShakeCurve.Evaluate(timer / Duration) * Angle;
                    // The shake is added to the raw z component of the rotation quaternion and
                    // scaled by Angle.
                    nextRotation.z = _originRotation.z + offsetShake;
                    target.localRotation = nextRotation;

                    timer += Time.deltaTime;

                    yield return null;
                }
                // Ends exactly at the captured pose, whatever values the curves end on.
                target.localPosition = _originPos;
                target.localRotation = _originRotation;
                _isFloating = false;
            }

            yield return null;
        }

        protected override void StartEffect()
        {
            if (gameObject.activeInHierarchy
                && GameStateManager.Instance != null
                && GameStateManager.Instance.CurrentState() != GameState.GameState.Attack)
            {
                // A random negative offset of up to MinInterval staggers the first float, so
                // objects enabled together do not move in step.
                var randomStart = Random.Range(-MinInterval, 0);
                StartCoroutine(Countdown(randomStart));
            }
        }

        protected override void StopEffect()
        {
            // Stops both the countdown chain and any running pass; StopAnimating then puts the
            // transform back.
            StopAllCoroutines();
            StopAnimating();
            _isFloating = false;
        }
    }
}
