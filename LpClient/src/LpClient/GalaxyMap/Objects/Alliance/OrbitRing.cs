/*
 * Pooled ring graphic whose width is set per use while its thickness stays fixed.
 */
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;
using TypeEnums = CommonData.TypeEnums;

namespace LpClient.GalaxyMap.Objects.Alliance
{
    public class OrbitRing : PoolObject
    {        
        public Transform RingGraphic;
        private const float RingThickness = 6f;

        public void DisplaySize(float size)
        {
            // Only X and Z take the size; Y stays at RingThickness.
            RingGraphic.localScale = new Vector3(size, RingThickness, size);
        }
        
        public void ToggleRingGraphics(bool isActive)
        {
            RingGraphic.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Restores the default scale and visibility so a recycled ring does not carry over a
        /// hidden graphic.
        /// </summary>
        protected override void Reset()
        {
            RingGraphic.localScale = Vector3.one;
            ToggleRingGraphics(true);
        }
    }
}
