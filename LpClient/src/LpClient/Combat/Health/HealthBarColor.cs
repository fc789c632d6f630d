/*
 * Tints a health bar sprite and switches a SpriteColorMasks3 effect on or off for healing. The
 * default is EnemyColor, FriendlyColor is used when the own player's alliance matches the
 * currently selected object's alliance, and RevivingColor is set on request. The mask is looked up
 * once, in Awake, on the same object as BarSprite.
 */
using UnityEngine;
using SpriteColorFX;


namespace LpClient.Combat.Health
{
    public class HealthBarColor : MonoBehaviour
    {
        public SpriteRenderer BarSprite;

        [Header("Colors")]
        public Color FriendlyColor;
        public Color EnemyColor;
        public Color RevivingColor;

        /// <summary>
        /// Stays null when BarSprite has no SpriteColorMasks3, so every use checks for null first.
        /// </summary>
        private SpriteColorMasks3 _colorMask = null;

        private void Awake()
        {
            _colorMask = BarSprite.GetComponent<SpriteColorMasks3>();
        }

        public void SetRevivingColor()
        {
            BarSprite.color = RevivingColor;
        }

        /// <summary>
        /// Strength 1 turns the healing mask fully on and 0 turns it off, with no values in
        /// between.
        /// </summary>
        public void SetActivelyHealingEffect(bool isHealing)
        {
            if (isHealing)
            {
                if (_colorMask != null)
                {
                    _colorMask.strength = 1;
                }
            }
            else
            {
                if (_colorMask != null)
                {
                    _colorMask.strength = 0;
                }
            }
        }

        public void SetDefaultColor()
        {
            BarSprite.color = EnemyColor;

            // FriendlyColor needs the own player to be known, the selected object's alliance id to
            // be non-empty, and the two ids to match; otherwise EnemyColor stays.
            if (GameEvents.ClientCache.OwnPlayer != null && GameEvents.ClientCache.CurrentSelectedGalaxyObjectAllianceId != System.Guid.Empty && GameEvents.ClientCache.OwnPlayer.AllianceId == GameEvents.ClientCache.CurrentSelectedGalaxyObjectAllianceId)
            {
                BarSprite.color = FriendlyColor;
            }

            // Going back to the default colors also switches off any healing effect.
            if (_colorMask != null)
            {
                _colorMask.strength = 0;
            }
        }
    }
}
