/*
 * Tints the unit's child Sprite with the black-hole pull color while the effect runs and resets it
 * to white when stopped; the renderer is looked up once in Awake.
 */
using Combat;
using UnityEngine;

namespace LpClient.Combat.Units.ExternalBehaviors
{
    public class BlackHolePullComponent : UnitColorEffect
    {
        private SpriteRenderer _spriteRenderer;

        private void Awake()
        {
            _spriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        }

        public override global::Combat.ColorEffects ColorEffect
        {
            get { return global::Combat.ColorEffects.BlackHole; }
        }

        public override void StartEffect()
        {
            _spriteRenderer.color = CombatPrefabContainer.Instance.BlackHolePullColor;
        }

        public override void StopEffect()
        {
            // The null check makes stopping do nothing when no renderer was found or it has been
            // destroyed.
            if (_spriteRenderer != null)
            {
                _spriteRenderer.color = Color.white;
            }
        }
    }
}
