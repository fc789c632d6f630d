/*
 * Shows the sprite for a chest type by looking it up in a list of type and sprite pairs set in the
 * inspector. It also records the type it was last given.
 */
using System;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class ChestTypeIcons : MonoBehaviour
    {
        public EventChestRewardIcon[] ChestIcons;
        
        [Header("Controlled Sprite")]
        public UI2DSprite Sprite;

        private ChestType _currentType;

        public ChestType CurrentType
        {
            get { return _currentType; }
            set { _currentType = value; }
        }

        public void SetChestType(ChestType type)
        {
            SetIcon(type);
        }
        
        /// <summary>
        /// The first entry with the matching type wins. If none matches, the sprite is set to null
        /// and cleared, but CurrentType still takes the new type.
        /// </summary>
        public void SetIcon(ChestType type)
        {
            Sprite icon = null;
            foreach (EventChestRewardIcon iconSprite in ChestIcons)
            {
                if (iconSprite.Type == type)
                {
                    icon = iconSprite.Icon;
                    break;
                }
            }

            if (Sprite != null)
            {
                Sprite.sprite2D = icon;
            }

            CurrentType = type;
        }

        [Serializable]
        public class EventChestRewardIcon
        {
            public ChestType Type;
            public Sprite Icon;
        }
    }
}
