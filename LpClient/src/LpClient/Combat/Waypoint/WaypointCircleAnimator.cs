/*
 * Plays the spawn animation of a waypoint circle. The public StartAnimation sizes the circle,
 * spawns an area effect as its child and starts a coroutine that scales that effect along a curve,
 * then sets the ripple's state to true. On a failed placement the arrow and every child sprite of
 * the area effect are tinted, but the same curve still runs. The whole object is then destroyed
 * after RedBlinkTime seconds, which also stops the coroutine.
 */
using System.Collections;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Waypoint
{
    public class WaypointCircleAnimator : MonoBehaviour
    {
        [Header("Properties")]
        public Transform Wrapper;
        public Renderer ArrowPointer;
        public GameObject RippleEffect;

        [Header("Area Animation")]
        public GameObject AreaAnimationPrefab;
        public AnimationCurve AreaAnimationCurve;
        private GameObject _areaAnim;
        public Color InvalidColor;

        [Header("Red Blink")]
        public float RedBlinkTime = 1f;

        public void StartAnimation(float size, bool success)
        {
            transform.localScale = new Vector3(size, size, size);
            // Inverse of the root scale, so the root and Wrapper scales multiply to one; for
            // example, size 4 gives Wrapper 0.25. Size must be nonzero.
            Wrapper.localScale = new Vector3(1f/size, 1f/size, 1f/size);

            RippleEffect.SetState(false);

            _areaAnim = Instantiate(AreaAnimationPrefab);
            _areaAnim.transform.position = transform.position;
            _areaAnim.transform.parent = transform;
            if (success)
            {
                StartCoroutine(StartAnimation(AreaAnimationCurve));
            }
            else
            {
                // Invalid target.
                ArrowPointer.material.color = InvalidColor;
                var spriteRenderers = _areaAnim.GetComponentsInChildren<SpriteRenderer>();
                foreach (var sr in spriteRenderers)
                {
                    sr.color = Color.red;
                }
                StartCoroutine(StartAnimation(AreaAnimationCurve));
                // Called by name, so the string must match DestroyGameobject. If RedBlinkTime is
                // shorter than the curve, the coroutine is stopped before the ripple's state is
                // set to true.
                Invoke("DestroyGameobject", RedBlinkTime);
            }
        }

        private IEnumerator StartAnimation(AnimationCurve areaCurve)
        {
            float timer = 0;
            // The curve needs at least one key, and its last key's time is the duration. The last
            // sampled time is the final frame time at or below it; for example, an end of 0.5 with
            // 0.2 s frames samples 0, 0.2 and 0.4.
            float end = areaCurve.keys[areaCurve.keys.Length - 1].time;
            while (timer <= end)
            {
                timer = Mathf.Min(timer, end);

                float size = areaCurve.Evaluate(timer);

                _areaAnim.transform.localScale = new Vector3(size, size, size);
                timer += Time.deltaTime;
                yield return null;
            }
            RippleEffect.SetState(true);
            yield return null;
        }

        private void DestroyGameobject()
        {
            StopAllCoroutines();
            Destroy(gameObject);
        }
    }
}
