/*
 * Sets the controlled sprite to the first configured entry whose relic type matches, or to null
 * when none matches.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class RelicBuildingIcon : MonoBehaviour
    {
        [Serializable]
        public class RelicBuildingIconSprite
        {
            public RelicType Type;
            public Sprite Sprite;
        }

        public List<RelicBuildingIconSprite> Sprites;
        [Header("Controlled Sprite")]
        public UI2DSprite Sprite;

        public void SetIcon(RelicType type)
        {
            Sprite sprite = null;

            foreach (var item in Sprites)
            {
                if (item.Type == type)
                {
                    sprite = item.Sprite;
                    break;
                }
            }

            Sprite.sprite2D = sprite;
        }
    }
}
