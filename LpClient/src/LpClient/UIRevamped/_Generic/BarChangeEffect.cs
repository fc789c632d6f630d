/*
 * Animates the AbstractBar on the same object from its current fill rate to a target over Duration
 * seconds, shaping the change with ChangeCurve. Both values come from the ChangeEffect base. When
 * the animation ends it calls the optional callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
	public class BarChangeEffect : ChangeEffect
	{
		private AbstractBar __bar;

		/// <summary>
		/// Looked up on first use and cached in __bar.
		/// </summary>
		private AbstractBar _bar
		{
			get
			{
				if (this.__bar == null)
				{
					this.__bar = base.GetComponent<AbstractBar>();
				}
				return this.__bar;
			}
		}

		public void StartEffect(float nextFillrate, Action onEffectEnded)
		{
			// Each call starts its own coroutine, and effects already running are not stopped, so
			// two calls would both write FillRate.
			base.StartCoroutine(this.ChangeEffect(this._bar.FillRate, nextFillrate, this._bar, onEffectEnded));
		}

		private IEnumerator ChangeEffect(float currentValue, float targetValue, AbstractBar bar, Action effectEndedCallback)
		{
			float timer = 0f;
			while (timer <= this.Duration)
			{
				// The curve maps the elapsed share of Duration to a share of the change. For
				// example, with a curve value of 0.5, a start of 0.2 and a target of 0.8, the fill
				// rate is 0.5 * 0.6 + 0.2 = 0.5.
				bar.FillRate = this.ChangeCurve.Evaluate(timer / this.Duration) * (targetValue - currentValue) + currentValue;
				timer += Time.deltaTime;
				yield return null;
			}
			// The last frame's timer can overshoot Duration, so the curve is evaluated at its end
			// point to settle the final value.
			bar.FillRate = this.ChangeCurve.Evaluate(this.Duration / this.Duration) * (targetValue - currentValue) + currentValue;
			if (effectEndedCallback != null)
			{
				effectEndedCallback();
			}
			yield break;
		}
	}
}
