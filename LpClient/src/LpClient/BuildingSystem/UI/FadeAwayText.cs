/*
 * Shows TextMesh text in TextColor through DisplayText, holds it for TimeBeforeFade seconds, then
 * fades it toward transparent.
 */
using UnityEngine;

namespace LpClient.BuildingSystem.UI
{
	public class FadeAwayText : MonoBehaviour
	{
		public float TimeBeforeFade = 1f;
		public float FadeRate = 1f;
		public Color TextColor = Color.red;

		private float _countDownTimer;
		private TextMesh _text;

		private void Start()
		{
			_text = GetComponent<TextMesh>();
		}

		private void Update()
		{
			if (_countDownTimer > 0)
				_countDownTimer = Mathf.Max(0, _countDownTimer -= Time.deltaTime);
			else
				_text.color = Color.Lerp(_text.color, Color.clear, Time.deltaTime*FadeRate);
		}

		public void DisplayText()
		{
			_text.color = TextColor;
			_countDownTimer = TimeBeforeFade;
		}
	}
}
