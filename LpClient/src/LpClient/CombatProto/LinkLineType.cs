using UnityEngine;

namespace LpClient.CombatProto
{
    public class LinkLineType : MonoBehaviour
    {
        private LineRenderer _lineRenderer;

        public enum Status
        {
            CONNECTED,
            DISCONNECTED
        };

        public Material Disconnected;
        public Material Connected;

        private void Awake()
        {
            _lineRenderer = GetComponent<LineRenderer>();
        }

        /// <summary>
        /// Modify a LinkLine to acording to the "Status"
        /// </summary>
        /// <param name="currentStatus">The status wheather the link is connected to the planet or not.</param>
        public void ChangeType(Status currentStatus)
        {
            if (currentStatus == Status.CONNECTED)
            {
                _lineRenderer.material = Connected;
            }
            else if (currentStatus == Status.DISCONNECTED)
            {
                _lineRenderer.material = Disconnected;
            }
        }
    }
}
