/*
 * MonoBehaviour that requires a BoxCollider and holds a metric name set in the inspector.
 */
using UnityEngine;

namespace LpClient.Metrics
{
    [RequireComponent(typeof(BoxCollider))]
    public class UiTapMetric : MonoBehaviour
    {
        public string MetricName;

        private void OnClick()
        {
        }
    }
}
