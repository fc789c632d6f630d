/*
 * Shows a building's icon in one of three UI sprites. SetIcon hides all three, then picks a
 * source. Types in MaskedType copy the sprite, material and colour of the building prefab's level
 * graphics. Other types are looked up in Sprites3D, then Sprites, then SpriteLevels, and the first
 * match is shown. Only the chosen sprites end up visible, so the same icon can be reused for
 * another type.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped {
    public class BuildingIcon : MonoBehaviour {
        /// <summary>
        /// Types whose icons come from the building prefab rather than from the lists configured on
        /// this component.
        /// </summary>
        private static List<BuildingType> MaskedType = new List<BuildingType>() {
            BuildingType.Amplificator,
            BuildingType.BonusMoving,
            BuildingType.BonusScan,
            BuildingType.ShieldWall,
            BuildingType.MaximumCapacity,
            BuildingType.BonusProduction,
            BuildingType.BonusArmor,
            BuildingType.BonusProtection,
            BuildingType.BonusAttack,
            BuildingType.BonusHealth,
            BuildingType.BonusWeapon,
            BuildingType.Shipyard,
            BuildingType.StorageStation,
            BuildingType.MothershipExtension,
            BuildingType.ConstructionStation,
            BuildingType.RecyclingStation,
            BuildingType.RecyclingManager,
            BuildingType.ExperimentationLab,
            BuildingType.AllianceShipTechLab,
            BuildingType.AllianceStationTechLab,
            BuildingType.BonusMining,
            BuildingType.ConstructionCenter,
        };
        
        [Serializable]
        public class BuildingIconSprite {
            public BuildingType Type;
            public Sprite Sprite;
        }
        
        /// <summary>
        /// Holds one sprite per level; SetIcon indexes Sprites by the level argument, clamped to
        /// the array.
        /// </summary>
        [Serializable]
        public class BuildingIconSpriteLevel {
            public BuildingType Type;
            public Sprite[] Sprites;
        }
        
        public List<BuildingIconSprite> Sprites;
        public List<BuildingIconSpriteLevel> SpriteLevels;

        /// <summary>
        /// A sprite with its own material, drawn through SpriteMasked rather than the plain Sprite.
        /// </summary>
        [Serializable]
        public class BuildingIcon3D {
            public BuildingType Type;
            public Sprite Sprite;
            public Material Material;
        }

        public List<BuildingIcon3D> Sprites3D;

        [Header("Controlled Sprite")]
        public UI2DSprite Sprite;
        public UI2DSprite SpriteMasked;
        public UI2DSprite SpriteMaskedBottom;

        public void SetIcon(BuildingType type, int level = 1) {
            Sprite.SetState(false);
            SpriteMasked.SetState(false);
            SpriteMaskedBottom.SetState(false);
            // Masked types draw nothing when no BuildingManager instance exists, since every
            // sprite was hidden above.
            if (MaskedType.Contains(type)) {
                // If is masked
                if (BuildingManager.instance != null) {
                    Transform prefab = BuildingManager.instance.GetPrefab(type);
                    var properties = prefab.GetComponent<BuildingProperties>();
                    // Level is used directly as the index and clamped to the array. With three
                    // level graphics, level 5 picks index 2, and level 0 or below picks index 0.
                    var graphics = properties.LevelGraphics[Mathf.Clamp(level, 0, properties.LevelGraphics.Length - 1)];
                    // The base part may be named either Bottom or Base in the prefab; Bottom is
                    // tried first.
                    var bottom = graphics.FindChild("Bottom");
                    if (bottom == null) {
                        bottom = graphics.FindChild("Base");
                    }
                    // The main sprite is taken from the level graphic itself, or else from its
                    // child named Sprite; if neither has one, only the bottom is shown.
                    var sprite = graphics.GetComponent<SpriteRenderer>();
                    if (sprite == null) {
                        var spriteChild = graphics.FindChild("Sprite");
                        if (spriteChild != null) {
                            sprite = spriteChild.GetComponent<SpriteRenderer>();
                        }
                    }
                    
                    if (sprite != null) {
                        SpriteMasked.sprite2D = sprite.sprite;
                        SpriteMasked.material = sprite.sharedMaterial;
                        SpriteMasked.color = sprite.color;
                        SpriteMasked.SetState(true);
                    }

                    if (bottom != null) {
                        var bottomSprite = bottom.GetComponent<SpriteRenderer>();
                        SpriteMaskedBottom.sprite2D = bottomSprite.sprite;
                        SpriteMaskedBottom.material = bottomSprite.sharedMaterial;
                        SpriteMaskedBottom.color = bottomSprite.color;
                        SpriteMaskedBottom.SetState(true);
                    }
                }    
            } else {
                // Sprites3D is searched first, so a type listed both there and in Sprites uses the
                // 3D entry.
                BuildingIcon3D icon = null;
                foreach (var i in Sprites3D) {
                    if (i.Type == type) {
                        icon = i;
                        break;
                    }
                }

                if (icon != null) {
                    SpriteMasked.sprite2D = icon.Sprite;
                    SpriteMasked.material = icon.Material;
                    SpriteMasked.SetState(true);
                } else {
                    BuildingIconSprite iconSprite = null;
                    foreach (var i in Sprites) {
                        if (i.Type == type) {
                            iconSprite = i;
                            break;
                        }
                    }

                    if (iconSprite != null) {
                        Sprite.sprite2D = iconSprite.Sprite;
                        Sprite.SetState(true);
                    } else {
                        BuildingIconSpriteLevel iconLevel = null;
                        foreach (var i in SpriteLevels) {
                            if (i.Type == type) {
                                iconLevel = i;
                                break;
                            }
                        }
                        
                        // Same clamping as for level graphics: with four sprites and the default
                        // level 1, the second sprite is used.
                        Sprite.sprite2D = iconLevel.Sprites[Mathf.Clamp(level, 0, iconLevel.Sprites.Length - 1)];
                        Sprite.SetState(true);
                    }                    
                }
            }
            
        }
    }
}
