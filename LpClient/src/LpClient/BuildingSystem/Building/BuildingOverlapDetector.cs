/*
 * Flags a building as misplaced while any building is being placed or selected. Each frame it
 * checks whether the parent building has moved more than a small distance since the last check. If
 * so, it tests the detector's box area for other colliders on the detection layer and checks
 * whether the building's edge lies past the build radius. It then sends the combined result
 * through HasCollision to the first selection graphic found among the parent's children. The box
 * collider and the parent's BuildingProperties are cached in Start.
 */
using UnityEngine;
using Common.Logic;
using LpClient.BuildingSystem.Building.BuildingComponents;
using LpClient.GameEvents;
using LpClient.NewInputSystem;

namespace LpClient.BuildingSystem.Building
{
    public class BuildingOverlapDetector : MonoBehaviour
    {
        /// <summary>
        /// The threshold is compared against a squared distance, so 0.01 means a check runs only
        /// after the building has moved more than 0.1 units.
        /// </summary>
        public static float DEAD_ZONE = 0.01f;

        private BoxCollider2D _collider;
        /// <summary>
        /// Starts far from any real position, so the first frame with a placing or selected
        /// building always runs a check.
        /// </summary>
        private Vector3 _lastPosition = new Vector3(-10000, 0, 0);

        private bool _hasCollision = false;
        public Utility.UnityDataClasses.UnityLayer DetectionBorderLayer;

        public Utility.UnityDataClasses.UnityLayer DetectionLayer;
        private BuildingProperties _prop;
        private SelectedGraphicController _selectedGraphicController;

        public bool HasCollision
        {
            get { return _hasCollision; }
            set
            {
                _hasCollision = value;
                // The selection graphic is looked up lazily, including inactive children, and the
                // lookup is repeated on every assignment until one is found.
                if (_selectedGraphicController == null && transform.parent.GetComponentsInChildren<SelectedGraphicController>(true).Length > 0)
                {
                    _selectedGraphicController = transform.parent.GetComponentsInChildren<SelectedGraphicController>(true)[0];
                }

                if (_selectedGraphicController != null)
                {
                    _selectedGraphicController.DisplayOverlap(value);
                }

            }
        }

        private Vector3 _currentPosition { get { return _prop.transform.position; } }

        private void Start()
        {
            _collider = GetComponent<BoxCollider2D>();
            _prop = transform.parent.GetComponent<BuildingProperties>();
        }

        private void Update()
        {
            if (BuildingManagementHandler.Instance != null)
            {
                if (BuildingManagementHandler.Instance.CurrentPlacingBuilding != null || BuildingManagementHandler.Instance.CurrentSelectedBuilding != null)
                {
                    // Skipping checks for small moves avoids an area query every frame while the
                    // building is held still.
                    if ((_currentPosition - _lastPosition).sqrMagnitude > DEAD_ZONE)
                    {
                        // The position is recorded only after a check, so slow drifts build up
                        // until they pass the dead zone.
                        HasCollision = IsOverlap() || IsBeyondBorder();
                        _lastPosition = _currentPosition;
                    }
                }
            }
        }

        private bool IsOverlap()
        {
            foreach (var col in GetOverlappingColliders(_collider))
            {
                // The detector's own object is skipped so that its own collider, which the area
                // query also returns, does not count as an overlap.
                if (DetectionLayer.layer == col.gameObject.layer && col.gameObject != gameObject)
                    return true;
            }
            return false;
        }

        public bool IsBeyondBorder()
        {
            if (_prop != null)
            {
                float buildRadius = BuildingPlacementLogic.GetBuildRadius(ClientCache.CurrentSelectedNewGalaxyObjectCommon);
                // Treats the building as a circle of diameter SizeX around its position and
                // measures from the world origin. For example, at distance 9 with SizeX 4, the
                // outer edge is at 9 + 2 = 11, which is beyond a radius of 10.
                return _prop.transform.position.magnitude + _prop.BuildingConstantData.SizeX / 2 > buildRadius;
            }
            // Without building properties, the building is reported as beyond the border, so it
            // always counts as misplaced.
            return true;
        }

        private Collider2D[] GetOverlappingColliders(BoxCollider2D col)
        {

            if (col != null)
            {
                // The area is built from this transform's position, the collider offset and the
                // collider size, ignoring rotation and scale. For example, centre (2,3) with size
                // (4,2) gives corners (0,4) and (4,2).
                Vector2 c = new Vector2(transform.position.x, transform.position.y) + col.offset;
                Vector2 topLeft = c + new Vector2(-col.size.x / 2f, col.size.y / 2f);
                Vector2 bottomRight = c + new Vector2(col.size.x / 2f, -col.size.y / 2f);

                return Physics2D.OverlapAreaAll(topLeft, bottomRight);
            }

            // A missing collider yields an empty array, so IsOverlap reports no overlap.
            return new Collider2D[] { };

        }
    }
}
