/*
 * Tints the unit's child Sprite with the corrosion color from CombatPrefabContainer on start and
 * sets it back to white on stop; the renderer is looked up once in Awake.
 */
using Combat;
using UnityEngine;

namespace LpClient.Combat.Units.ExternalBehaviors
{
    public class CorrosionComponent : UnitColorEffect
    {
        private SpriteRenderer _spriteRenderer;

        private void Awake()
        {
            _spriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        }

        public override global::Combat.ColorEffects ColorEffect
        {
            get { return global::Combat.ColorEffects.Corroder; }
        }

        public override void StartEffect()
        {
            _spriteRenderer.color = CombatPrefabContainer.Instance.CorrosedColor;
        }

        public override void StopEffect()
        {
            _spriteRenderer.color = Color.white;
        }
    }
}
