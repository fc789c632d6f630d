/*
 * Shows a sprite in one of eight facings. SetDirection stores a vector, and CalculateCurrentFacing
 * turns its angle into a facing index. When the facing changes, it swaps the sprite, the animation
 * clip and the colour mask texture from DirectionSprites, then tints the mask with the own
 * player's palette. OnEnable must run first, because it caches the Animator and SpriteRenderer
 * that a facing change writes to.
 */
using LpClient.Utility;
using System;
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingSpriteAnimation
{
    public class SpriteAnimation8Direction : AbstractSpriteDirection
    {
        public Animator AttackerSprite;
        public DirectionAnimationSpriteGroup[] DirectionSprites;
        SpriteRenderer _spriteRenderer;

        /// <summary>
        /// Degrees added to the angle before it is split into 45-degree sectors, which shifts the
        /// facing index a direction maps to.
        /// </summary>
        public float offsetAngle = 45;


        protected int currentFacing;
        public virtual int CurrentFacing
        {
            get { return currentFacing; }
            protected set { currentFacing = value; }
        }

        public override void SetDirection(Vector2 direction)
        {
            _direction = direction;
            CalculateCurrentFacing();
        }

        public override void ForceSetDirection(Vector2 direction)
        {
            SetDirection(direction);
        }

        protected virtual void OnEnable()
        {
            // -1 is never a valid facing, so the first in-range facing computed after enabling
            // always counts as a change and is applied.
            currentFacing = -1;

            AttackerSprite = GetComponent<Animator>();
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        [Serializable]
        public class DirectionAnimationSpriteGroup
        {
            public Sprite DSprite;
            public AnimationClip DAnimation;
            public Texture2D MaskSprite;
        }

        public void SetColorToMask(Common.Constants.ColorSetConstant constant, SpriteColorFX.SpriteColorMasks3 mask)
        {
            // Masks[0], [1] and [2] feed the red, green and blue channels, so the palette needs at
            // least three entries. Strength is a percentage, so 50 becomes 0.5.
            if (constant != null && mask != null) {
                mask.colorMaskRed = GetColorFromMaskConstant(constant.Masks[0]);
                mask.strengthMaskRed = constant.Masks[0].Strength / 100f;
                mask.colorMaskGreen = GetColorFromMaskConstant(constant.Masks[1]);
                mask.strengthMaskGreen = constant.Masks[1].Strength / 100f;
                mask.colorMaskBlue = GetColorFromMaskConstant(constant.Masks[2]);
                mask.strengthMaskBlue = constant.Masks[2].Strength / 100f;

                mask.SetPixelOp(SpriteColorFX.SpriteColorHelper.PixelOp.Luminosity);
            }
        }

        private Color GetColorFromMaskConstant(Common.Constants.ColorMaskConstant constant)
        {
            // Byte-range channels become 0–1 floats; for example, Red 255 gives 1.
            return new Color(constant.Red / 255f, constant.Green / 255f, constant.Blue / 255f, constant.Alpha / 255f);
        }


        protected override void CalculateCurrentFacing()
        {
            float angle = MathUtilsClient.GetAngle360(new Vector2(1, 0), _direction);


            // Adding 22.5 centres each 45-degree sector on its direction. With offsetAngle 45,
            // angle 0 gives (0+22.5+45)/45 = 1.5, which truncates to 1. Angle 350 gives 9.28, and
            // 9 % 8 = 1.
            var newFacing = (int)((angle + 22.5f + offsetAngle) / 45f) % 8;

            // The range check also drops negative results, since C# % keeps the sign, as well as
            // indices past a shorter DirectionSprites array. An unchanged facing skips all the
            // swap work.
            if (0 <= newFacing && newFacing < DirectionSprites.Length && newFacing != CurrentFacing) {
                CurrentFacing = newFacing;
                _spriteRenderer.sprite = DirectionSprites[CurrentFacing].DSprite;
                // A new override wraps the current controller, replaces its first clip by name
                // with this facing's animation, and is assigned back.
                var animatorOverride = new AnimatorOverrideController();
                animatorOverride.runtimeAnimatorController = AttackerSprite.runtimeAnimatorController;
                var originalClip = animatorOverride.clips[0].originalClip;
                animatorOverride[originalClip.name] = DirectionSprites[CurrentFacing].DAnimation;
                AttackerSprite.runtimeAnimatorController = animatorOverride;
                AttackerSprite.Stop();

                var spriteColorMask3 = GetComponent<SpriteColorFX.SpriteColorMasks3>();

                if (spriteColorMask3) {
                    spriteColorMask3.textureMask = DirectionSprites[CurrentFacing].MaskSprite;

                    if (spriteColorMask3 != null) {
                        var playerColor = GameEvents.ClientCache.OwnPlayer.Color;
                        var palette = Common.Constants.Conf.Instance.GetColorSetConstant(playerColor);
                        SetColorToMask(palette, spriteColorMask3);
                    }
                }
            }
        }
    }
}
