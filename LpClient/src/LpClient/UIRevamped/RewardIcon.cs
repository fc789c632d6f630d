/*
 * Shows the sprite configured for a reward type and, when an explain label is wired, that type's
 * localized bubble text.
 */
using CommonData.TypeEnums;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class RewardIcon : MonoBehaviour
    {
        public RewardType Type { get; private set; }

        [System.Serializable]
        public class RewardIconSprite
        {
            public RewardType Type;
            public Sprite Sprite;
        }

        public System.Collections.Generic.List<RewardIconSprite> Sprites;
        [UnityEngine.Header("Controlled Sprite")]
        public UI2DSprite Sprite;
        public UILabel ExplainLabel;

        /// <summary>
        /// Takes the first Sprites entry with a matching type; with no match the sprite is cleared
        /// to null. Type is stored either way.
        /// </summary>
        public void SetIcon(RewardType type)
        {
            Sprite sprite = null;
            Type = type;
            foreach (var icon in Sprites)
            {
                if (icon.Type == type)
                {
                    sprite = icon.Sprite;
                    break;
                }
            }

            Sprite.sprite2D = sprite;

            // The label is optional, so the icon also works without explain text.
            if (ExplainLabel != null)
            {
                ExplainLabel.text = LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(type);
            }
        }
    }
}
