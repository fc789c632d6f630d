/*
 * Scales a button's tween target up while pressed and back on release, using NGUI TweenScale. The
 * rest scale is captured once, on Start or on the first press. OnDisable snaps an existing tween
 * back to that scale and stops it.
 */
using UnityEngine;

namespace LpClient.Combat.UI
{
	[AddComponentMenu("NGUI/Interaction/Modifier button scale")]
	public class CombatButtonScale : MonoBehaviour
	{
		private Vector3 _mScale;
		private bool _mStarted;
		public Transform TweenTarget;
		public float Duration = 0.2f;
		/// <summary>
		/// Multiplied axis by axis with the rest scale, so a rest scale of (2, 2, 1) becomes (3, 3,
		/// 1.5) while pressed.
		/// </summary>
		public Vector3 Pressed = new Vector3(1.5f, 1.5f, 1.5f);

		private void Start()
		{
			if (!_mStarted)
			{
				_mStarted = true;
				if (TweenTarget == null) TweenTarget = transform;
				_mScale = TweenTarget.localScale;
			}
		}

		private void OnDisable()
		{
			if (_mStarted && TweenTarget != null)
			{
				TweenScale tc = TweenTarget.GetComponent<TweenScale>();

				if (tc != null)
				{
					tc.value = _mScale;
					tc.enabled = false;
				}
			}
		}

		public void OnPressed(bool isPressed)
		{
			if (enabled)
			{
				// A press can arrive before Start has run, so the rest scale is captured here
				// first. _mStarted keeps it from being captured again partway through a tween.
				if (!_mStarted) Start();

				if (isPressed)
				{
					TweenScale tc = TweenScale.Begin(TweenTarget.gameObject, Duration, Vector3.Scale(_mScale, Pressed));
					tc.method = UITweener.Method.EaseInOut;
				}
				else
				{
					// On release this tweens TweenTarget back to its stored scale.
					TweenScale tc = TweenScale.Begin(TweenTarget.gameObject, Duration, _mScale);
					tc.method = UITweener.Method.EaseInOut;
				}
			}
		}
	}
}
