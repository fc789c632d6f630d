/*
 * Keeps this object at the target's world position, updated on enable, every frame, and whenever
 * Target is assigned. Assigning a target also activates the object. Awake deactivates it when
 * there is no target, unless KeepObjectActiveIfTargetIsNull is set.
 */
using LpClient.Utility;
using UnityEngine;

namespace LpClient.WorldSpaceUI
{
    public class TransformFollowing : MonoBehaviour
    {
        public bool KeepObjectActiveIfTargetIsNull;

        private Transform _target;

        public Transform Target
        {
            get { return _target; }
            set
            {
                _target = value;
                Follow();
                // Activates the object even when the assigned value is null.
                gameObject.SetState(true);
            }
        }

        private void Awake()
        {
            if (_target == null)
            {
                gameObject.SetState(KeepObjectActiveIfTargetIsNull);
            }
        }

        void OnEnable()
        {
            Follow();
        }

        void Update()
        {
            Follow();
        }

        void Follow()
        {
            // With no target, the position is left where it was.
            if (Target != null)
            {
                transform.position = Target.position;

            }
        }
    }
}
