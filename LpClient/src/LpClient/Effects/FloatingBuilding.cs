/*
 * Gives the object an idle wobble. Awake records the starting position and starts a pair of
 * coroutines that call each other endlessly. They alternate a quiet phase of up to 120 seconds
 * with an active phase of up to 4 seconds, and set _started so Update adds to _time only during
 * active phases. A separate shake cycle, StartShake then ShakeCoroutine, picks a random nearby
 * target, glides there and back to _originalPosition, then starts itself again.
 */
using System;
using System.Collections;
using LpClient.Utility;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LpClient.Effects
{
    public class FloatingBuilding : MonoBehaviour
    {
        private bool _isShaking;
        private float _shakeTime;
        private float _shakeDelay;
        private Vector3 _originalPosition;
        private Vector3? _targetPosition;
        /// <summary>
        /// Seeded from a fresh Guid's hash so each instance draws its own delays and targets
        /// instead of moving in step with the others.
        /// </summary>
        private readonly System.Random _random = new System.Random(Guid.NewGuid().GetHashCode());
        private bool _started;
        private float _time;

        private void Awake()
        {
            _originalPosition = transform.position;

            StartCoroutine(StopAndStartFloat());
        }

        private void Update()
        {
            if (_started)
            {
                _time += Time.deltaTime;
            }
        }

        private IEnumerator StopAndStartFloat()
        {
            GetNewShakeDelay();
            _started = false;

            // _shakeDelay is in [0, 4), so this waits 0 to 120 seconds; a draw of 0.5 gives 2 × 30
            // = 60 seconds.
            yield return new WaitForSeconds(_shakeDelay * 30f);

            // Yielding the other coroutine runs it inside this one, so the quiet and active phases
            // alternate for as long as the object lives.
            yield return Float();
        }

        private IEnumerator Float()
        {
            GetNewShakeDelay();
            _started = true;

            yield return new WaitForSeconds(_shakeDelay);

            yield return StopAndStartFloat();
        }


        private void StartShake()
        {
            GetNewShakeDelay();
            GetNewTargetPosition();
            StartCoroutine(ShakeCoroutine());
        }

        private void GetNewShakeDelay()
        {
            // NextDouble gives [0, 1), so the delay falls in [0, 4) seconds; the float phases and
            // the shake cycle share this field.
            _shakeDelay = (float)_random.NextDouble();
            _shakeDelay *= 4f;
        }

        private void GetNewTargetPosition()
        {
            Vector3 newVector = Vector2.one;
            int random = _random.Next(0, 2);

            if (random == 0)
            {
                // Casting to Vector2 drops z, so the (1, 1) of Vector2.one is turned by a whole
                // angle of 0 to 359 through the Rotate extension.
                int angle = _random.Next(0, 360);
                newVector = ((Vector2)newVector).Rotate(angle);
            }
            else if (random == 1)
            {
                newVector = new Vector3(0, 0, 1);
            }
            else
            {
                newVector = new Vector3(0, 0, -1);
            }

            // Scaling keeps the jitter small: the z case becomes an offset of 0.05, and an
            // unturned (1, 1, 0) would become (0.05, 0.05, 0).
            newVector *= .05f;
            // The offset is added to the current position, not to _originalPosition. After each
            // full shake the object is back within 0.01 of the original.
            newVector = transform.position + newVector;
            _targetPosition = newVector;
        }

        private IEnumerator ShakeCoroutine()
        {
            yield return new WaitForSeconds(_shakeDelay);

            float speed = .003f;

            // MoveTowards moves at most 0.003 units per frame, so covering a 0.05 offset to within
            // 0.01 takes about 14 frames.
            while (Vector3.Distance(transform.position, _targetPosition.Value) > .01f)
            {
                transform.position = Vector3.MoveTowards(transform.position, _targetPosition.Value, speed);

                yield return null;
            }

            while (Vector3.Distance(transform.position, _originalPosition) > .01f)
            {
                transform.position = Vector3.MoveTowards(transform.position, _originalPosition, speed);

                yield return null;
            }

            // Draws a new delay and a new target, so once started the shake never stops.
            StartShake();
        }
    }
}
