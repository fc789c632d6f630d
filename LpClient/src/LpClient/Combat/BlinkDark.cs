/*
 * Pulses a building between full brightness and BaseColor until the component is removed. Start
 * picks what to dim: planet-like buildings (planet, asteroid ring, loot ship) get the color of
 * their first mesh material scaled, while all others get an _Intensity value written through a
 * MaterialPropertyBlock on each enabled sprite under the "Graphic" child. Update moves the value
 * down to BaseColor and back up to 1 at BlinkSpeed per second. After BlinkOnce, the next return to
 * 1 restores the original look and destroys the component; SetOriginalColor does the same at any
 * time, which ends a pulse that is still running.
 */
using System.Collections.Generic;
using System.Linq;
using LpClient.BuildingSystem.Building;
using UnityEngine;

namespace LpClient.Combat
{
    public class BlinkDark : MonoBehaviour
    {
        public float BlinkSpeed = global::Combat.CombatSettings.BuildingBlinkSpeed;
        /// <summary>
        /// Lowest intensity of the pulse, as a value from 0 to 1.
        /// </summary>
        public float BaseColor = 180 / 255f;

        private bool _colorIncreasing;
        private float _colorValue;
        private Material _planetMaterial;
        private bool _revertOnNext;
        /// <summary>
        /// Enabled sprite renderers under Graphic; stays null for planet-like buildings.
        /// </summary>
        private Dictionary<SpriteRenderer, Color> _rendererStorage;
        /// <summary>
        /// Set by BlinkOnce and checked each time the value climbs back to 1.
        /// </summary>
        private bool _blinkOnce;

        private void Start()
        {
            var building = GetComponent<BuildingProperties>();

            if (IsPlanetObject(building.Type))
            {
                var meshRenderer = building.CurrentGraphics.GetComponentInChildren<MeshRenderer>();
                // Unity's Renderer.materials returns per-renderer instances, so tinting this one
                // affects only this building.
                _planetMaterial = meshRenderer.materials[0];
            }
            else if (_rendererStorage == null)
            {
                var renderers = transform.FindChild("Graphic").GetComponentsInChildren<SpriteRenderer>().ToList();
                // Disabled sprites are left out, so they keep their current look.
                renderers.RemoveAll(item => !item.enabled);

                _rendererStorage = new Dictionary<SpriteRenderer, Color>();
                foreach (var spriteRenderer in renderers)
                {
                    _rendererStorage.Add(spriteRenderer, spriteRenderer.color);
                }
            }

            // The pulse starts at full brightness and fades down first.
            _colorValue = 1f;
            _colorIncreasing = false;
        }

        private bool IsPlanetObject(CommonData.TypeEnums.BuildingType buildingType)
        {
            return buildingType == CommonData.TypeEnums.BuildingType.Planet ||
                   buildingType == CommonData.TypeEnums.BuildingType.AsteroidRing ||
                   buildingType == CommonData.TypeEnums.BuildingType.LootShip;
        }

        public void BlinkOnce()
        {
            _blinkOnce = true;
        }

        private void Update()
        {
            if (_colorIncreasing)
            {
                // With BlinkSpeed 1 and BaseColor 180/255 (about 0.706), each half of the pulse
                // takes about 0.29 seconds.
                _colorValue += BlinkSpeed * Time.deltaTime;

                if (_colorValue >= 1f)
                {
                    if (_blinkOnce)
                    {
                        // SetOriginalColor destroys the component, but the rest of this Update
                        // still runs, because Destroy takes effect at the end of the frame.
                        SetOriginalColor();
                        Destroy(this);
                    }
                    _colorIncreasing = false;
                }
            }
            else
            {
                _colorValue -= BlinkSpeed * Time.deltaTime;

                if (_colorValue <= BaseColor)
                {
                    _colorIncreasing = true;
                }
            }

            if (_rendererStorage != null)
            {
                foreach (var keyPair in _rendererStorage)
                {
                    SetPropertyBlockColor(keyPair.Key, _colorValue);
                }
            }

            if (_planetMaterial != null)
            {
                // Sets RGB to the pulse value and keeps the material's alpha.
                _planetMaterial.color = new Color(_colorValue, _colorValue, _colorValue, _planetMaterial.color.a);
            }
        }

        private void SetPropertyBlockColor(Renderer r, float intensity)
        {
            // Reading the current block first keeps the renderer's other per-renderer properties;
            // only _Intensity is replaced.
            var props = new MaterialPropertyBlock();
            r.GetPropertyBlock(props);
            props.SetFloat("_Intensity", intensity);
            r.SetPropertyBlock(props);
        }

        public void SetOriginalColor()
        {
            if (_rendererStorage != null)
            {
                foreach (var s in _rendererStorage)
                {
                    SetPropertyBlockColor(s.Key, 1f);
                }
            }

            if (_planetMaterial != null)
            {
                // Resets the planet material to white rather than to a stored color.
                _planetMaterial.color = Color.white;
            }

            Destroy(this);
        }
    }
}
