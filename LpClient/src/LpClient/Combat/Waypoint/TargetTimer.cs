/*
 * Drives a target marker's shader by the share of the target's active time that has been used. It
 * also cancels its parent's scale so the marker keeps its own size.
 */
using Common.MathUtils.FixedPointMath;
using Combat;
using UnityEngine;

namespace LpClient.Combat.Waypoint
{
    public class TargetTimer : MonoBehaviour
    {
        /// <summary>
        /// The time the target will stay alive.
        /// </summary>
        protected FInt _activeTime;
        
        private TargetContainer _target;
        private Renderer _renderer;


        protected virtual void Start()
        {
            var parentScale = transform.parent.localScale;
            // Example: a parent scale of (2, 2, 1) gives a local scale of (0.5, 0.5, 1).
            transform.localScale = new Vector3(1f / parentScale.x, 1f / parentScale.y, 1f / parentScale.z);
        }

        public virtual void Initialize(TargetContainer targetContainer)
        {
            _target = targetContainer;
            _renderer = GetComponent<Renderer>();
            _activeTime = CombatSettings.TargetActiveTimeSeconds;
        }

        protected virtual void Update()
        {
            if (_renderer)
            {
                // Example: 3 s active out of 6 s gives _Amount 0.5. _renderer stays null until
                // Initialize, so nothing runs before then.
                FInt amount = _target.TimeActive/_activeTime;
                _renderer.material.SetFloat("_Amount", amount.ToFloat());
            }
        }
    }
}
