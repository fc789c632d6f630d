/*
 * Logs a "misc:" metric under the configured name on click or on a direct call. An empty name logs
 * nothing.
 */
using UnityEngine;

namespace LpClient.Metrics.Button
{
	public class UiMiscMetricLogger : MonoBehaviour
	{
		public string Name;

		protected void OnClick()
		{
			LogMetric();
		}

		public void LogMetric()
		{
			if (!string.IsNullOrEmpty(Name))
			{
				MetricsWrapper.LogUiMetrics($"misc:{Name}");
			}
		}
	}
}
