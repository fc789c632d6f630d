/*
 * Drives a steadily quickening blink on the unit's sprite for the overcharge color effect.
 * StartEffect swaps in SelfDestructMaterial and turns on the Update loop, which each frame writes
 * a smoothed ping-pong value in 0..1 to the material's _Blink property.
 */
using Combat;
using UnityEngine;

namespace LpClient.Combat.Units.ColorEffects
{
    public class OverchargeBlink : UnitColorEffect
    {
        public override global::Combat.ColorEffects ColorEffect
        {
            get { return global::Combat.ColorEffects.Overcharge; }
        }

        public SpriteRenderer SpriteRenderer;
        public Material SelfDestructMaterial;

        public float SelfDestructDuration;
        public float SelfDestructionBlinkIncreasePerFrame;
        /// <summary>
        /// Grows each frame by SelfDestructionBlinkIncreasePerFrame / SelfDestructDuration, which
        /// speeds up the ping-pong.
        /// </summary>
        private float _blinkIncreaseMultiplier;

        private bool _isLerping;
        private float _accumulatedTime;

        private void Awake()
        {
            SpriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        }

        public override void StartEffect()
        {
            // As a shared material, the _Blink writes go to the material asset used by every
            // renderer that shares it.
            SpriteRenderer.sharedMaterial = SelfDestructMaterial;
            _isLerping = true;
        }

        public float EaseInQuad(float start, float end, float value)
        {
            end -= start;
            return end * value * value + start;
        }

        private void Update()
        {
            if (_isLerping)
            {
                _accumulatedTime += Time.deltaTime;

                // Fraction of SelfDestructDuration elapsed; it is not clamped, so the blink keeps
                // running past 1.
                var t = _accumulatedTime / SelfDestructDuration;

                var overallBlink = 0f;

                // Example: with multiplier 0, per-frame value 2 and t = 0.25, PingPong(0.5, 1) =
                // 0.5, and SmoothStep keeps it at 0.5.
                overallBlink = Mathf.PingPong(t * (_blinkIncreaseMultiplier + SelfDestructionBlinkIncreasePerFrame), 1);

                var r = 0f;

                r = Mathf.SmoothStep(0f, 1f, overallBlink);

                SelfDestructMaterial.SetFloat("_Blink", r);

                _blinkIncreaseMultiplier += SelfDestructionBlinkIncreasePerFrame / SelfDestructDuration;
            }
        }

        public override void StopEffect()
        {
            
        }
    }
}
