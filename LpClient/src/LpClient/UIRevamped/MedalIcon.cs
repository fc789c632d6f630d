/*
 * Shows the sprite configured for an EventMedalType.
 */
using System.Collections.Generic;
using CommonData.TypeEnums.Events;
using UnityEngine;


namespace LpClient.UIRevamped
{
    public class MedalIcon : MonoBehaviour
    {
        #region Inspector

        [System.Serializable]
        public class IconSprite
        {
            public EventMedalType Type;
            public Sprite Sprite;
        }
        
        /// <summary>
        /// Type-to-sprite pairs set in the inspector; for a repeated type, only the first entry is
        /// ever used.
        /// </summary>
        public List<IconSprite> Sprites;
        
        [Header("Controlled Sprite")]
        public UI2DSprite Sprite;


        #endregion

        /// <summary>
        /// Set to the requested type even when no sprite matches it.
        /// </summary>
        public EventMedalType Type { get; private set; }

        #region Public API

        public void SetIcon(EventMedalType type)
        {
            Sprite sprite = null;

            Type = type;

            // The first matching entry wins; with no match, sprite2D is set to null.
            foreach (IconSprite iconSprite in Sprites)
            {
                if (iconSprite.Type == type)
                {
                    sprite = iconSprite.Sprite;
                    break;
                }
            }

            Sprite.sprite2D = sprite;
        }
        #endregion
    }
}
