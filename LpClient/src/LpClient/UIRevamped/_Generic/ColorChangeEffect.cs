/*
 * Blends a sprite's colour from its value at start toward DiffColor over Duration seconds, with
 * the curve shaping the blend, then invokes the callback passed to StartEffect.
 */
using System;
using UnityEngine;
using System.Collections;

namespace LpClient.UIRevamped._Generic
{
    public class ColorChangeEffect : ChangeEffect
    {
        [Header("Controlled graphic")]
        public UI2DSprite Sprite;
        /// <summary>
        /// Color the sprite is blended towards over the duration of the effect.
        /// </summary>
        public Color DiffColor;

        public void StartEffect(Action onEffectEnded)
        {
            // Replaces any earlier callback.
            OnEffectEnded = onEffectEnded;

            // With no sprite nothing runs and the callback is never invoked.
            if (Sprite != null)
            {
                StartCoroutine(ChangeEffect(Sprite.color, DiffColor, Sprite));
            }
        }

        private IEnumerator ChangeEffect(Color currentValue, Color diffColor, UI2DSprite sprite)
        {
            var timer = 0f;
            while (timer < Duration)
            {
                // The curve maps the elapsed fraction to a blend weight; e.g. with Duration 2 and
                // 0.5 s elapsed the curve is read at 0.25.
                sprite.color = Color.Lerp(currentValue, diffColor, ChangeCurve.Evaluate(timer / Duration));

                timer += Time.deltaTime;
                yield return null;
            }
            // The loop stops short of the end, so this sets the colour at curve(1) before the
            // callback runs.
            sprite.color = Color.Lerp(currentValue, diffColor, ChangeCurve.Evaluate(Duration / Duration));

            OnEffectEnded();
        }
    }
}
