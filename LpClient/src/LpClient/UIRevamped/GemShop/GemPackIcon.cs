/*
 * Shows the icon child that matches a gem pack product id and hides all others.
 */
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine;
using System.Collections.Generic;
using Common.Constants;


namespace LpClient.UIRevamped.GemShop
{
    public class GemPackIcon : MonoBehaviour
    {
        [System.Serializable]
        public class GemPackIconSprite
        {
            public string Type;
            public Transform Sprite;
        }

        public List<GemPackIconSprite> Sprites;
        public virtual void SetIcon(string type)
        {
            // Removes the bundle identifier plus a dot, so bundle app.x with id app.x.pack1 leaves
            // pack1; each entry is then switched on or off by exact Type match.
            var archiveType = type.Replace(Application.bundleIdentifier + ".", string.Empty);
            foreach (GemPackIconSprite iconSprite in Sprites)
            {
                iconSprite.Sprite.SetState(iconSprite.Type == archiveType);
            }
        }
    }
}
