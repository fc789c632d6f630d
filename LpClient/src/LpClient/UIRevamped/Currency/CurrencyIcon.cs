/*
 * Shows the sprite for a currency type, picked from an inspector list, on either an NGUI sprite or
 * a Unity UI image, whichever is assigned. It can also fill an explanation label with the
 * localized bubble text for that currency.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LpClient.GUI.Generic;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine.UI;

namespace LpClient.UIRevamped.Currency
{
    public class CurrencyIcon : MonoBehaviour
    {
        public List<CurrencyIconSprite> Sprites;

        [Header("Controlled Sprite")]
        public UI2DSprite Sprite;

        public Image SpriteImage;

        public UILabel ExplainLabel;

        private CommonData.TypeEnums.CurrencyType _currentType;

        public CommonData.TypeEnums.CurrencyType CurrentType
        {
            get { return _currentType; }
            set { _currentType = value; }
        }

        /// <summary>
        /// The first matching entry supplies the sprite, and with no match the targets are set to
        /// null. Each target and the label is optional and skipped when unassigned.
        /// </summary>
        public void SetIcon(CommonData.TypeEnums.CurrencyType type)
        {
            Sprite icon = null;
            foreach (CurrencyIconSprite iconSprite in Sprites)
            {
                if (iconSprite.Type == type)
                {
                    icon = iconSprite.Sprite;
                    break;
                }
            }

            if (Sprite != null)
            {
                Sprite.sprite2D = icon;
            }

            if (SpriteImage != null)
            {
                SpriteImage.sprite = icon;
            }

            CurrentType = type;
            
            if (ExplainLabel != null)
            {
                // The currency type is converted to a reward type to look up its bubble text.
                ExplainLabel.text = LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(type.ToRewardType());
            }
        }

        [Serializable]
        public class CurrencyIconSprite
        {
            public CommonData.TypeEnums.CurrencyType Type;
            public Sprite Sprite;
        }
    }
}
