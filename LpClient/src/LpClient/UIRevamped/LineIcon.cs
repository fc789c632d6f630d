/*
 * Shows an icon for a line type by looking the type up in an inspector-filled list of type and
 * sprite pairs, then assigning the found sprite to one controlled UI2DSprite. SetIcon is virtual,
 * so subclasses can replace the lookup.
 */
using System.Collections.Generic;
using Common.Localization;
using UnityEngine;


namespace LpClient.UIRevamped
{
    public class LineIcon : MonoBehaviour
    {
        #region Inspector

        /// <summary>
        /// Serializable so Unity can show and save these pairs in the inspector list.
        /// </summary>
        [System.Serializable]
        public class LineIconSprite
        {
            public LineIconType Type;
            public Sprite Sprite;
        }
        
        public List<LineIconSprite> Sprites;
        
        [Header("Controlled Sprite")]
        public UI2DSprite Sprite;


        #endregion

        #region Public API

        /// <summary>
        /// The first matching entry wins. With no match the sprite is cleared rather than kept.
        /// </summary>
        public virtual void SetIcon(LineIconType type)
        {
            Sprite sprite = null;

            foreach (LineIconSprite iconSprite in Sprites)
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
