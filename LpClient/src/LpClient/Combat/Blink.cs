/*
 * Base component holding the state used to swap sprite renderers between their original material
 * and a highlight material. ChangeMaterial toggles each renderer between the two, and
 * SetOriginalMaterial restores both materials and colors. Nothing here fills the arrays or the
 * single SpriteRenderer; they start empty or null, so both methods do nothing until they are set.
 * OriginalMaterials[i] and OriginalColors[i] must belong to SpriteRenderers[i], and each array
 * must be at least as long as SpriteRenderers.
 */
using UnityEngine;

namespace LpClient.Combat
{
    public class Blink : MonoBehaviour
    {
        private bool _colorIncreasing;      
        //Blink
        public float BlinkInterval;
        public float BlinkSpeed = 0.5f;
        public Material TargetMaterial;
        public float BaseColor = 100 / 255f;
        public float TargetColor = 210 / 255f;

        protected float ColorValue;

        protected MeshRenderer[]  MeshRenderers = new MeshRenderer[0];
        protected Material[] OriginalMaterials = new Material[0];
        protected Color[] OriginalColors = new Color[0];
        protected SpriteRenderer[] SpriteRenderers = new SpriteRenderer[0];
        protected Material OriginalMaterial;
        protected Color OriginalColor;
        protected SpriteRenderer SpriteRenderer;
        

        protected void ChangeMaterial()
        {
            for (int i = 0; i < SpriteRenderers.Length; i++)
            {
                var spriteRenderer = SpriteRenderers[i];
                // A renderer showing its stored original switches to TargetMaterial; one showing
                // anything else switches back to the original.
                spriteRenderer.material = spriteRenderer.material == OriginalMaterials[i] ? TargetMaterial : OriginalMaterials[i];
            }

            if (SpriteRenderer != null)
            {
                SpriteRenderer.material = SpriteRenderer.material == OriginalMaterial ? TargetMaterial : OriginalMaterial;
            }
        }

        /// <summary>
        /// Restores only the sprite renderers; MeshRenderers is not touched here. Derived types may
        /// override it.
        /// </summary>
        public virtual void SetOriginalMaterial()
        {
            if (SpriteRenderer != null)
            {
                SpriteRenderer.material = OriginalMaterial;
                SpriteRenderer.color = OriginalColor;
            }

            for (int i = 0; i < SpriteRenderers.Length; i++)
            {
                var spriteRenderer = SpriteRenderers[i];
                spriteRenderer.material = OriginalMaterials[i];
                spriteRenderer.color = OriginalColors[i];
            }
        }
    }
}
