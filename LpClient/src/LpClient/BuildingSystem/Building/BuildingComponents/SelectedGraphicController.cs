/*
 * Drives the selection highlight of a building: the tint of its selection meshes and border
 * sprites, and four movement arrows. The tint depends on whether the building overlaps another.
 * The controller reads BuildingProperties from its parent. On enable it shows the arrows only for
 * movable buildings that are neither main buildings nor oil collectors, and applies the overlap
 * state from the building's BuildingOverlapDetector. DisplaySize scales the highlight and spaces
 * the arrows, and disabling the object returns the border to the unselected color.
 */
using LpClient.ClientLogic;
using LpClient.NewInputSystem;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingComponents
{
    public class SelectedGraphicController : MonoBehaviour
    {
        public MeshRenderer[] SelectedRenderers;
        public SpriteRenderer[] ArrowSprites;
        public float OffsetArrow = 0.25f;

        private SpriteRenderer[] __borderSprites;
        /// <summary>
        /// Finds the parent's Border child on first use and caches its sprite renderers. When no
        /// Border child exists, the cache stays null and the lookup is retried on the next access.
        /// </summary>
        private SpriteRenderer[] _borderSprites
        {
            get
            {
                if (__borderSprites == null)
                {
                    var border = transform.parent.FindChild("Border");
                    if (border != null)
                    {
                        __borderSprites = border.GetComponentsInChildren<SpriteRenderer>();
                    }
                }
                return __borderSprites;
            }
        }
        private BuildingProperties _properties;

        private void OnEnable()
        {
            // Starts with the non-overlap selected color; the DisplayOverlap call below changes it
            // if the detector reports a collision.
            changeBorderColor(ClientConstants.NonOverlapSelectedColor);
            _properties = transform.parent.GetComponent<BuildingProperties>();
            // Arrows show only when all of these hold: the management handler exists and allows
            // moving or forces arrows, properties were found, the building is not a main building,
            // and it is not an oil collector.
            setMovableArrow((BuildingManagementHandler.Instance != null
                && ((BuildingManagementHandler.Instance.AllowMove || BuildingManagementHandler.Instance.ShowMovableArrow))
                && _properties != null
                && !Common.Logic.MainBuildingResolver.SolveIfMain(_properties.Type))
                && _properties.Type!= CommonData.TypeEnums.BuildingType.OilCollector);
            
            var detector = _properties.OverlapDetectCollider.GetComponent<BuildingOverlapDetector>();
            if (detector != null)
            {
                DisplayOverlap(detector.HasCollision);
            }
        }

        private void OnDisable()
        {
            changeBorderColor(ClientConstants.UnSelectedColor);
        }

        public void DisplaySize(float size)
        {
            if (SelectedRenderers != null)
            {
                foreach (var renderer in SelectedRenderers)
                {
                    // Scales each renderer's parent uniformly, so the whole highlight grows with
                    // the building size.
                    renderer.transform.parent.localScale = new Vector3(size, size, size);
                }
            }
            if (ArrowSprites.Length == 4)
            {
                // Arrows sit just outside the scaled highlight: size 2 gives 2 / 2 × 1.1 + 0.15 =
                // 1.25. Indexes 0 to 3 are placed below, left, above and right.
                var arrowDisplayDist = ((size / 2)*1.1f)+0.15f;
                ArrowSprites[0].transform.localPosition = new Vector3(0, -arrowDisplayDist, 0);
                ArrowSprites[1].transform.localPosition = new Vector3(-arrowDisplayDist, 0, 0);
                ArrowSprites[2].transform.localPosition = new Vector3(0, arrowDisplayDist, 0);
                ArrowSprites[3].transform.localPosition = new Vector3(arrowDisplayDist, 0, 0);
            }

            // Resizing always leaves the border in the unselected color.
            changeBorderColor(ClientConstants.UnSelectedColor);
        }

        public void DisplayOverlap(bool isOverlapped)
        {
            var color = isOverlapped ? ClientConstants.OverlappedSelectedColor : ClientConstants.NonOverlapSelectedColor;

            foreach (var renderer in SelectedRenderers)
            {
                // Accessing material gives each renderer its own material instance, so the tint
                // does not spread to other objects that share the material.
                renderer.material.color = color;
                var alpha = renderer.material.GetColor("_Color");
                renderer.material.SetColor("_Color", new Color(color.r, color.g, color.b, alpha.a));
            }
            // Border sprites are only recolored while this object is itself active, since
            // OnDisable leaves them at the unselected color.
            if (gameObject.activeSelf)
            {
                changeBorderColor(color);
            }
        }

        private void changeBorderColor(Color color)
        {
            foreach (var borderSprite in _borderSprites)
            {
                borderSprite.color = color;
            }
        }

        private void setMovableArrow(bool movable)
        {
            foreach (var arrow in ArrowSprites)
            {
                // Passes the flag to each arrow through the SetState helper.
                arrow.transform.SetState(movable);
            }
        }
    }
}
