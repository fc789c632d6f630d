/*
 * Logs a "button:" metric under the configured name when the attached UIButton is clicked, unless
 * ManualInvoke is set. In that case LogMetric must be called directly.
 */
using UnityEngine;

namespace LpClient.Metrics.Button
{
	public class ButtonMetricLogger : MonoBehaviour
	{
		public string Name;
		
		[Header("Manual")]
		public bool ManualInvoke;

		private void Awake()
		{
			var uiButton = GetComponent<UIButton>();

			if (uiButton != null)
			{
				// Registered once in Awake. The ManualInvoke flag is checked at click time, so it
				// can be changed at runtime.
				uiButton.onClick.Add(new EventDelegate(() =>
				{
					if (!ManualInvoke) {
						LogMetric();
					}
				}));
			}
		}

		public void LogMetric()
		{
			// An empty or null Name turns logging off.
			if (!string.IsNullOrEmpty(Name))
			{
				MetricsWrapper.LogUiMetrics($"button:{Name}");
			}
		}
	}
}
