/*
 * Scales a building's border sprite and its mask from one size value.
 */
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingComponents
{
    public class BuildingBorder : MonoBehaviour
    {
        private const float BorderFixedSize = 0.15f;
        // Distance between the sprite border center and mask border Inner border. (0.5-0.15)
        private const float FixedMaskDistance = 0.35f;    
        
        public Transform borderSprite;
        public Transform borderMask;
        public void DisplaySize(float size)
        {
            // For size 2 the sprite scale is 2 − 0.35 + 0.15 = 1.8 and the mask scale is 1.65,
            // which keeps the mask 0.15 smaller than the sprite; the mask's y scale stays at 0.5.
            var spriteScale = size - FixedMaskDistance + BorderFixedSize;
            borderSprite.localScale = new Vector3(spriteScale, spriteScale, spriteScale);

            var maskScale = size - FixedMaskDistance;
            borderMask.localScale = new Vector3(maskScale, 0.5f, maskScale);
        }
    }
}
