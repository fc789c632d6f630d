/*
 * Shows a station under construction. On enable it finds the building's current graphics two
 * levels up the hierarchy, records each affected renderer's shared material, puts
 * ConstructionMaterial in its place and hides the misc graphics. On disable it puts the recorded
 * materials back and shows the misc graphics again. Each frame in between it turns the local z of
 * ConstructionGraphic into a 0 to 1 progress and writes it to the _Progress shader value of the
 * main and side renderers.
 */
using System.Collections.Generic;
using Combat;
using LpClient.BuildingSystem.StationGraphic;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    public class StationConstructionComponent : MonoBehaviour
    {
        public Transform ConstructionGraphic;
        public Material ConstructionMaterial;

        [Header("Animation Range")]
        public float Min = 0;

        public float Max = 1;

        /// <summary>
        /// Holds the original shared material of each renderer. SetConstruction fills it and
        /// OnDisable reads it back. A renderer may be recorded only once, since Dictionary.Add
        /// throws on a repeated key.
        /// </summary>
        private readonly Dictionary<Renderer, Material> _originalMaterials = new Dictionary<Renderer, Material>();
        private BaseStationGraphicComponent _graphicComponent;

        private void OnEnable()
        {
            SetConstruction();
        }

        private void SetConstruction()
        {
            // Cleared first so that a re-enable records the materials as they are now. Without it,
            // entries from the previous cycle would remain and the Add calls below would throw on
            // the same renderers.
            _originalMaterials.Clear();

            // The building properties are looked up on the grandparent; without it only the dummy
            // renderer below is handled.
            if (transform.parent != null && transform.parent.parent != null)
            {
                IBuildingProperties bp = transform.parent.parent.GetComponent<IBuildingProperties>();
                if (bp != null)
                {
                    GameObject buildingGraphicTransform = bp.CurrentGraphics;
                    if (buildingGraphicTransform != null)
                    {
                        _graphicComponent = buildingGraphicTransform.GetComponent<BaseStationGraphicComponent>();
                        _originalMaterials.Add(_graphicComponent.MainGraphic, _graphicComponent.MainGraphic.sharedMaterial);
                        _graphicComponent.MainGraphic.sharedMaterial = ConstructionMaterial;
                        foreach (Renderer render in _graphicComponent.SideGraphics)
                        {
                            _originalMaterials.Add(render, render.sharedMaterial);
                            render.sharedMaterial = ConstructionMaterial;
                        }
                        _graphicComponent.MiscGraphics.SetState(false);
                    }
                    else
                    {
                        CombatLog.Error("Building graphics is null");
                    }
                }
            }

            // The dummy renderer is swapped only when a mainRotation child exists. It is recorded
            // with the others, so OnDisable restores it too.
            Transform dummyTransform = transform.FindChildIncludeInactive("mainRotation");
            if (dummyTransform != null)
            {
                Transform dummyRender = transform.FindChildIncludeInactive("materialDummy");
                if (dummyRender != null)
                {
                    Renderer render = dummyRender.GetComponent<Renderer>();
                    _originalMaterials.Add(render, render.sharedMaterial);
                    render.sharedMaterial = ConstructionMaterial;
                }
            }
        }

        private void OnDisable()
        {
            // Restoring depends on SetConstruction having found the graphic component.
            if (_graphicComponent != null)
            {
                foreach (KeyValuePair<Renderer, Material> kvp in _originalMaterials)
                {
                    Renderer render = kvp.Key;
                    render.sharedMaterial = kvp.Value;
                }

                _graphicComponent.MiscGraphics.SetState(true);
            }
            else
            {
                CombatLog.Error("No graphic component");
            }
        }

        private void Update()
        {
            if (_graphicComponent != null)
            {
                float progress = 0;
                // Maps z linearly from the Min..Max range onto 0..1. With Min 2 and Max 4, z 3
                // gives 0.5, while z 4.4 gives 1.2, which is logged and then clamped to 1.
                progress = (ConstructionGraphic.localPosition.z - Min) / (Max - Min);

                if (progress < 0 || progress > 1)
                {
                    CombatLog.Error("Progress of construction is not between 0 to 1. Clamping result");
                }

                progress = Mathf.Clamp(progress, 0, 1);
                _graphicComponent.MainGraphic.material.SetFloat("_Progress", progress);
                foreach (Renderer render in _graphicComponent.SideGraphics)
                {
                    render.material.SetFloat("_Progress", progress);
                }
            }
        }
    }
}
