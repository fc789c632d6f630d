/*
 * Starts a fresh stopwatch each time the component is enabled and reads the elapsed time when it
 * is disabled. Subclasses can override OnDisable.
 */
using System;
using UnityEngine;
using System.Diagnostics;

namespace LpClient.Metrics
{
	public class ActiveTimeMetric : MonoBehaviour
	{
		public string MetricName;
		private Stopwatch _stopwatch;

		private void OnEnable()
		{
			_stopwatch = new Stopwatch();
			_stopwatch.Start();
		}

		protected virtual void OnDisable()
		{
			RecordMetric();
		}

		protected void RecordMetric()
		{
			TimeSpan timeElapsed = _stopwatch.Elapsed;
		}
	}
}
