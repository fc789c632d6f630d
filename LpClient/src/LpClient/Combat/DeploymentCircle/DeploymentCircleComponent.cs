/*
 * View for the deployment circle: scales the object uniformly by a distance, reports the zone
 * width from a child mesh's bounds, and forwards blink requests to an optional
 * DeploymentCircleBlink.
 */
using Combat;
using UnityEngine;

namespace LpClient.Combat.DeploymentCircle
{
    public class DeploymentCircleComponent : MonoBehaviour, IDeploymentCircleView
    {
        public DeploymentCircleBlink DeploymentCircleBlink;
        private double _insideEdgeDistance;

        public void SetDistances(double distance)
        {
            _insideEdgeDistance = distance;
            transform.localScale = new Vector3((float) distance, (float) distance, (float) distance);
        }

        public double GetDeploymentZoneWidth()
        {
            var meshRenderer = GetComponentInChildren<MeshRenderer>();
            // World-space half-width of the first child MeshRenderer minus the stored distance:
            // extents.x 10 with distance 4 gives 6.
            var width = meshRenderer.bounds.extents.x - _insideEdgeDistance;
            return width;
        }

        public void StartBlinking()
        {
            if (DeploymentCircleBlink != null)
            {
                DeploymentCircleBlink.TurnOn(true);
            }
        }

        public void StopBlinking()
        {
            if (DeploymentCircleBlink != null)
            {
                DeploymentCircleBlink.TurnOn(false);
            }
        }
    }
}
