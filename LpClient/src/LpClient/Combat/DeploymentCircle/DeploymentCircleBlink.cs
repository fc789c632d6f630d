/*
 * Fades a deployment circle's material out along FadeoutCurve when switched off; switching on
 * starts nothing.
 */
using System.Collections;
using UnityEngine;

namespace LpClient.Combat.DeploymentCircle
{
    public class DeploymentCircleBlink : MonoBehaviour
    {
        public AnimationCurve FadeoutCurve;

        private Material _material;

        private void Start()
        {
            // Renderer.material gives this renderer its own material instance, so the fade leaves
            // objects sharing the material unchanged; FadeOut relies on Start having run.
            _material = GetComponent<Renderer>().material;
        }

        public void TurnOn(bool on)
        {
            if (!on)
            {
                StartCoroutine(FadeOut());
            }
        }

        private IEnumerator FadeOut()
        {
            var timer = 0f;
            // The fade lasts until the last key's time, and a curve with no keys makes this index
            // throw. Each frame, alpha is the curve value times the starting alpha: start 0.8,
            // curve 0.5 gives 0.4.
            var end = FadeoutCurve.keys[FadeoutCurve.keys.Length - 1].time;
            var startAlpha = _material.color.a;

            while (timer <= end)
            {
                timer = Mathf.Min(timer, end);
                var opacity = FadeoutCurve.Evaluate(timer);
                _material.SetFloat("_WaveMulti", opacity);
                var currentColor = _material.color;            
                currentColor.a = opacity * startAlpha;
                _material.SetColor("_Color", currentColor);               

                timer += Time.deltaTime;
                yield return null;
            }

            yield return null;
        }
    }
}
