/*
 * Lifts the target to local height SizeX × Multiplier, applied only once. A size of 4 with a
 * Multiplier of 1.5 gives 6. The first UpdateOffset call that finds properties set applies it, and
 * later calls do nothing.
 */
using UnityEngine;
using LpClient.BuildingSystem.Building;

namespace LpClient.WorldSpaceUI
{
    public class BuildingFollowingWorldSpaceOffseter : MonoBehaviour
    {
        public float Multiplier = 1.0f;//this just make it a bit the UI floats higher
        public BuildingProperties properties;
        public Transform target;

        private bool _hasInitializeOffset;

        void OnEnable()
        {
            UpdateOffset();
        }

        public void UpdateOffset()
        {
            // With properties null the flag stays false, so a later call can still apply the
            // offset.
            if (!_hasInitializeOffset && properties != null)
            {
                var constant = properties.BuildingConstantData;
                var pos = Vector3.zero;
                pos.y = constant.SizeX * Multiplier;
                target.localPosition = pos;
                _hasInitializeOffset = true;
            }
        }
    }
}
