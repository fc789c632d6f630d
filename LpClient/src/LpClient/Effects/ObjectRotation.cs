/*
 * Turns the object about z by Speed degrees each physics step, with the sign set by
 * RotateClockwise. RotateLerpOneRound switches to an eased full turn toward the start angle + 360,
 * whose speed ramps up each step. When the turn ends, the lerp state is reset, OnLerpDone fires
 * and steady spinning resumes.
 */
using UnityEngine;

namespace LpClient.Effects
{
    public class ObjectRotation : MonoBehaviour
    {
        public float Speed;
        public bool RotateClockwise;
		public float LerpMaxSpeed;
		public float LerpSpeedIncrease;
        public Vector3 Rotation;

		private bool _isLerping;
		private float _min;
		private float _max = 360f;
		private float _lerpSpeed;

		public event LerpEvent OnLerpDone = () => { };

		private void Start()
        {
            
        }

		private void FixedUpdate()
		{
			if (_isLerping)
			{
				if (_lerpSpeed < LerpMaxSpeed)
				{
					_lerpSpeed += LerpSpeedIncrease;
				}

				// Lerp clamps t to [0, 1]. From 0 toward 360 with t = 0.1, _min becomes 36, and
				// each later step covers a tenth of what is left.
				_min = Mathf.Lerp(_min, _max, _lerpSpeed * Time.fixedDeltaTime);
				transform.rotation = Quaternion.Euler(0, 0, _min);

				CheckIfLerpOver();
			}
			else
			{
				if (RotateClockwise)
				{
					Rotation.z = -Speed;
				}
				else
				{
					Rotation.z = Speed;
				}

				transform.Rotate(Rotation);
			}
		}

		private void CheckIfLerpOver()
		{
			// The turn ends within 10 degrees of the target, because the eased approach slows as
			// it nears _max.
			if (_min > _max - 10f)
			{
				_isLerping = false;
				_min = 0f;
				_lerpSpeed = 0f;
				OnLerpDone.Invoke();
			}
		}

		public void RotateLerpOneRound()
        {
			_min = transform.rotation.eulerAngles.z;
			_max = _min + 360f;
			_isLerping = true;
		}

		public delegate void LerpEvent();
    }
}
