/*
 * On enable, and whenever UpdateOffset is called with building properties set, places the target
 * at local Y taken from an offset table indexed by building SizeX, with X and Z set to zero. For
 * example, size 3 gives −100, and sizes 6 or more give −130.
 */
using LpClient.BuildingSystem.Building;
using UnityEngine;

namespace LpClient.WorldSpaceUI {
    public class BuildingFollowingOffseter : MonoBehaviour
    {
        [SerializeField]
        private float[] _offsets = { 0f, -70f, -85f, -100f, -120f, -130f, -130f };

        public BuildingProperties properties;
        public Transform target;

        private void OnEnable()
        {
            UpdateOffset();
        }

        public void UpdateOffset()
        {
            if (properties != null)
            {
                var constant = properties.BuildingConstantData;
                var pos = Vector3.zero;
                // The int cast truncates, so 2.7 uses index 2 (−85). The clamp keeps negative or
                // oversized values inside the table.
                pos.y = _offsets[Mathf.Clamp((int)constant.SizeX, 0, _offsets.Length - 1)];
                target.localPosition = pos;
            }
        }
    }
}
