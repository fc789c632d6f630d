/*
 * Counts down from CountDown seconds while showing the remaining whole seconds as mm:ss in a
 * TextMesh, then invokes CountDownFinished and deactivates its GameObject.
 */
using System;
using UnityEngine;

namespace LpClient.BuildingSystem.UI.BuildingAction
{
	public class UpgradingTimer : MonoBehaviour
	{
		private float _timer;

		public float CountDown { set; get; }

		public Action CountDownFinished;

		private TextMesh _timerText;

		/// <summary>
		/// CountDown is only read here, so StartCountDown takes effect the next time the object is
		/// enabled.
		/// </summary>
		private void OnEnable()
		{
			_timer = CountDown;
			_timerText = GetComponent<TextMesh>();
		}

		private void Update()
		{
			if(_timer == 0)
			{
				if (CountDownFinished != null)
				{
					CountDownFinished();
				}
				gameObject.SetActive(false);
			}
			else
			{
				_timer = Mathf.Max(0, _timer - Time.deltaTime);
				int seconds = Mathf.CeilToInt(_timer);
				_timerText.text = (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
			}
		}

		public void StartCountDown(float countDown)
		{
			CountDown = countDown;
		}

	}
}
