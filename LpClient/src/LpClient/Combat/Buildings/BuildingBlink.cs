/*
 * Offers two blink modes for a building's sprites. StartBlink gathers sprite renderers when none
 * are assigned and records their materials and colours. It then sets each renderer's "_Intensity"
 * to BaseColor through a property block and calls ChangeMaterial. StopBlink restores intensity 1.
 * BattleRadarBlink swaps one sprite to the shared blink material after a delay, swaps it back one
 * interval later, and removes this component.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace LpClient.Combat.Buildings
{
    public class BuildingBlink : Blink
    {
        public void StartBlink()
        {
            var blinkDark = this.GetComponent<BlinkDark>();
            if (blinkDark != null)
            {
                blinkDark.SetOriginalColor();
            }
            
            if (this.SpriteRenderers.Length == 0)
            {
                // Only enabled renderers under the "Graphic" child are kept. The array is stored,
                // so later calls reuse the same set instead of searching again.
                var sr = this.transform.FindChild("Graphic").GetComponentsInChildren<SpriteRenderer>().ToList();
                sr.RemoveAll(item => !item.enabled);
                this.SpriteRenderers = sr.ToArray();
            }

            this.OriginalMaterials = new Material[this.SpriteRenderers.Length];
            this.OriginalColors = new Color[this.SpriteRenderers.Length];

            Material targetMaterial = CombatPrefabContainer.Instance.BlinkMaterial;

            for (int i = 0; i < this.SpriteRenderers.Length; i++ )
            {
                this.OriginalMaterials[i] = this.SpriteRenderers[i].sharedMaterial;
                this.OriginalColors[i] = this.SpriteRenderers[i].color;
                // Each pass overwrites targetMaterial, so with any renderers it ends as the last
                // renderer's own material; the shared blink material remains only when there are
                // none.
                targetMaterial = this.OriginalMaterials[i];
                // A property block changes intensity for this renderer alone, without editing the
                // material it shares with other sprites.
                SetPropertyBlockColor(this.SpriteRenderers[i], BaseColor);
            }

            this.TargetMaterial = targetMaterial;
            this.ColorValue = BaseColor;

            ChangeMaterial();
        }

        public override void SetOriginalMaterial()
        {
            for (int i = 0; i < this.SpriteRenderers.Length; i++)
            {
                // Only the intensity is reset; the materials and colours recorded by StartBlink
                // are not reapplied here.
                SetPropertyBlockColor(this.SpriteRenderers[i], 1f);
            }
        }

        private void SetPropertyBlockColor(Renderer r, float intensity)
        {
            var propertyBlock = new MaterialPropertyBlock();
            r.GetPropertyBlock(propertyBlock);
            propertyBlock.SetFloat("_Intensity", intensity);
            r.SetPropertyBlock(propertyBlock);
        }

        public void StopBlink()
        {
            this.SetOriginalMaterial();
        }

        #region BattleRadar
        public void BattleRadarBlink()
        {
            if (this.SpriteRenderer == null)
            {
                this.SpriteRenderer = this.transform.FindChild("Graphic").GetComponentInChildren<SpriteRenderer>();
            }

            
            // Reading .material gives this renderer its own material instance in Unity, which is
            // what gets restored after the blink.
            this.OriginalMaterial = this.SpriteRenderer.material;
            this.OriginalColor = this.SpriteRenderer.color;
            this.TargetMaterial = CombatPrefabContainer.Instance.BlinkMaterial;

            StartCoroutine(DoBattleRadarBlink());
        }

        private IEnumerator DoBattleRadarBlink()
        {
            yield return new WaitForSeconds(global::Combat.CombatSettings.BattleRadarTimeBeforeBlink);

            this.SpriteRenderer.material = this.TargetMaterial;

            yield return new WaitForSeconds(global::Combat.CombatSettings.BlinkInterval);

            this.SpriteRenderer.material = this.OriginalMaterial;

            // Only this component is destroyed, not the building, so each radar blink needs a
            // freshly added BuildingBlink.
            Destroy(this);
        }
        #endregion
    }
}
