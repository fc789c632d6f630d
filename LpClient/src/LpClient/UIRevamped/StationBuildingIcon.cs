/*
 * Shows an icon for an alliance station type, preferring a masked sprite with its own material
 * when a 3D entry exists and otherwise using a plain sprite.
 */
using CommonData.TypeEnums;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class StationBuildingIcon : MonoBehaviour
    {
        [System.Serializable]
        public class StationBuildingIconSprite
        {
            public AllianceStationType Type;
            public Sprite Sprite;
        }

        [System.Serializable]
        public class StationIcon3D
        {
            public AllianceStationType Type;
            public Sprite Sprite;
            public Material Material;
        }

        public System.Collections.Generic.List<StationBuildingIconSprite> Sprites;
        public System.Collections.Generic.List<StationIcon3D> Sprites3D;

        [UnityEngine.Header("Controlled Sprite")]
        public UI2DSprite Sprite;
        public UI2DSprite SpriteMasked;

        public void SetIcon(AllianceStationType type)
        {
            // Both sprites are hidden first so exactly one of them is shown afterwards.
            Sprite.SetState(false);
            SpriteMasked.SetState(false);

            StationIcon3D icon3D = null;
            // Each list uses its first entry matching the type.
            foreach (var icon in Sprites3D)
            {
                if (icon.Type == type)
                {
                    icon3D = icon;
                    break;
                }
            }

            // A 3D entry wins even if Sprites also lists the type; its material is assigned to the
            // masked sprite.
            if (icon3D != null)
            {
                SpriteMasked.sprite2D = icon3D.Sprite;
                SpriteMasked.material = icon3D.Material;
                SpriteMasked.SetState(true);
            }
            else
            {
                Sprite sprite = null;
                foreach (var icon in Sprites)
                {
                    if (icon.Type == type)
                    {
                        sprite = icon.Sprite;
                        break;
                    }
                }

                // With no matching entry the plain sprite is still shown, with a null sprite.
                Sprite.sprite2D = sprite;
                Sprite.SetState(true);
            }
        }
    }
}
