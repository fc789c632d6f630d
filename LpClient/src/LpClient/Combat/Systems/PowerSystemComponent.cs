/*
 * Animates a power bar toward a target fill level. Both setters cancel any pending change, then
 * set the new target after a delay: FillDelay for the initial value and one second otherwise.
 * Update moves the shown fill toward the target at FillSpeed per second and stops it exactly at
 * the target. The first time a rising bar lands on a full target, a sound plays once for the life
 * of this component.
 */
using System.Collections;
using Common;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using Combat;
using LpClient.Utility.Generic;
using UnityEngine;
using FInt = Common.MathUtils.FixedPointMath.FInt;

namespace LpClient.Combat.Systems
{
    public class PowerSystemComponent : MonoBehaviour, IPowerSystemView
    {
        public LpClient.UIRevamped._Generic.BarPanelClip PowerBar;
        public UILabel PowerBarLabel;
        public UILabel ExplainLabel;
        public float FillSpeed = 3f;
        public float FillDelay = 1f;

        /// <summary>
        /// _currentFillRate is what the bar shows; _targetFillRate is where Update moves it.
        /// </summary>
        private float _currentFillRate;
        private float _targetFillRate;
        private bool _powerBarFilled;

        private void Awake()
        {
            PowerBar.FillRate = 0f;
            PowerBarLabel.text = Localization.LocalizationManager.Instance.UITexts.Power;
            ExplainLabel.text = Localization.LocalizationManager.Instance.UITexts.BubbleTexts.PowerBar;
        }

        public void SetInitialPowerBarFillRate(double fillRate)
        {
            // Stopping coroutines first means only the latest requested rate is ever applied.
            StopAllCoroutines();
            StartCoroutine(SetTargetFillRateWithDelay((float)fillRate, FillDelay));
        }

        public void SetPowerBarFillRate(double fillRate)
        {
            StopAllCoroutines();
            StartCoroutine(SetTargetFillRateWithDelay((float)fillRate, 1f));
        }

        private IEnumerator SetTargetFillRateWithDelay(float fillRate, float fillDelay)
        {
            yield return new WaitForSeconds(fillDelay);

            _targetFillRate = fillRate;
        }

        private void Update()
        {
            if(_currentFillRate < _targetFillRate)
            {
                // Example: with FillSpeed 3 at 60 frames per second, the fill rises about 0.05 per
                // frame, so going from empty to full takes about a third of a second.
                _currentFillRate += FillSpeed * Time.deltaTime;
                if (_currentFillRate > _targetFillRate)
                {
                    _currentFillRate = _targetFillRate;
                    // A target within 0.001 of 1 counts as full. This is tested only on the rising
                    // frame that reaches the target.
                    if (1f - _targetFillRate <= 0.001f && !_powerBarFilled)
                    {
                        SingletonMonoBehaviourSimple<Audio.AudioManager>.Instance.PlaySound(Audio.SoundName.PowerBarFull);
                        _powerBarFilled = true;
                    }
                }

                PowerBar.FillRate = _currentFillRate;
            }
            else if(_currentFillRate > _targetFillRate)
            {
                _currentFillRate -= FillSpeed * Time.deltaTime;
                if (_currentFillRate < _targetFillRate)
                {
                    _currentFillRate = _targetFillRate;
                }

                PowerBar.FillRate = _currentFillRate;
            }
        }
    }
}
