using Combat;
using Common.MathUtils.FixedPointMath;
using UnityEngine;

namespace LpClient.Combat.Waypoint
{
    /// <summary>
    /// The class controlling the waypoint timer
    /// </summary>
    public class WaypointTimer : MonoBehaviour
    {
        private global::Combat.TargetContainer _target;
        private Material mat;
        FInt _amount = new FInt(0d);

        /// <summary>
        /// Undoes the parent's scale so the timer ring keeps its own size on a stretched parent.
        /// </summary>
        private void Start()
        {
            Vector3 parentScale = transform.parent.localScale;
            transform.localScale = new Vector3(1f / parentScale.x, 1f / parentScale.y, 1f / parentScale.z);

            mat = GetComponent<Renderer>().material;
        }

        public void Initialize(global::Combat.TargetContainer targetContainer)
        {
            _target = targetContainer;
        }

        // Updates the shader.
        private void Update()
        {
            // Update the value of the _Amount variable in the shader.
            _amount = _target.TimeActive / global::Combat.CombatSettings.WaypointActiveTimeSeconds;
            mat.SetFloat("_Amount", _amount.ToFloat());
        }
    }
}
