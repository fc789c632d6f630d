/*
 * Raises the Offsetter for a TransformFollowing on the same object. Each frame it compares the
 * follower's target with the last one seen. When a new non-null target has BuildingProperties, the
 * Offsetter's local height becomes √SizeX × Rate, so size 4 with Rate 1.5 gives 3. The static
 * UpdateOffset snaps a follower to a target and applies the offset when the follower carries this
 * component.
 */
using LpClient.BuildingSystem.Building;
using UnityEngine;

namespace LpClient.WorldSpaceUI
{
    public class TransformFollowingOffsetter : MonoBehaviour
    {
        public Transform Offsetter;
        public float Rate = 1.0f;

        TransformFollowing _follower;
        Transform _lastTarget;

        //Naive method to off set the transform following.
        //Currently it base its offset solely on target sqare root of its size.

        private void Awake()
        {
            // Null when there is no TransformFollowing on the object, and Update then does
            // nothing.
            _follower = GetComponent<TransformFollowing>();


        }

        void Update()
        {
            if (_follower != null)
            {
                if (_follower.Target != _lastTarget)
                {
                    if (_follower.Target != null)
                    {
                        UpdateOffset(_follower.Target);
                    }
                    // Recording the target, null included, means the offset is only recomputed
                    // when the target changes.
                    _lastTarget = _follower.Target;
                }
            }
        }

        public void UpdateOffset(Transform target)
        {
            var buildingProperty = target.GetComponent<BuildingProperties>();
            if (buildingProperty != null)
            {
                // A target without BuildingProperties keeps the previous offset.
                Offsetter.localPosition = new Vector3(0,
                    Mathf.Sqrt(buildingProperty.BuildingConstantData.SizeX), 0) * Rate;
            }
            // Recording here stops the next Update from recomputing the same target.
            _lastTarget = target;
        }

        public static void UpdateOffset(Transform follower, Transform target)
        {
            // The position is set directly, so it is correct before the follower's own Update
            // runs.
            follower.position = target.position;
            var offset = follower.GetComponent<TransformFollowingOffsetter>();
            if (offset != null)
            {
                offset.UpdateOffset(target);
            }
        }
    }
}
