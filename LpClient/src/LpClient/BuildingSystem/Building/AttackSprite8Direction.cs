/*
 * Points an attacking unit's sprite toward its current shooting target during the Attack state.
 * Each frame that has a target, Update takes the normalized vector from this object to the target,
 * and FacingSolver turns it into an index. The sprite is then swapped to the DirectionSprites
 * entry at that index, along with its mask texture when a SpriteColorMasks3 component is present.
 * SetDirection can also be called from outside, as RotatingEffect does, and then only the sprite
 * is changed.
 */
using System;
using LpClient.Combat;
using UnityEngine;
using LpClient.Combat.Shoot;

namespace LpClient.BuildingSystem.Building
{
    /// <summary>
    /// For AI Agent which have 8 PlaceState direction and also Mask System (SpriteColorFX)
    /// This class require: SpriteColorMasks3 for masks and indexes, AI Agent should have mask textures.
    /// </summary>
    public class AttackSprite8Direction :
        AbstractSpriteDirection
    {
        /// <summary>
        /// The sprite to contain mask textures
        /// </summary>
        public SpriteRenderer AttackerSprite;
        /// <summary>
        /// Sprites for 8 Directions
        /// </summary>
        public DirectionSpriteGroup[] DirectionSprites;

        protected Vector2 TargetCenterPos
        {
            get
            {
                Vector2 targetPos = shooter.Shoot.TargetCenterPosition.ToVector2();

                return targetPos;
            }
        }

        public ShootComponent shooter;


        public override void SetDirection(Vector2 direction)
        {
            _direction = direction;
            CalculateCurrentFacing();

            // The length check keeps the index inside the array when fewer sprites than facings
            // are configured.
            if (DirectionSprites != null && DirectionSprites.Length > CurrentFacing)
            {
                AttackerSprite.sprite = DirectionSprites[CurrentFacing].DSprite;
            }
        }

        public override void ForceSetDirection(Vector2 direction)
        {
            SetDirection(direction);
        }

        /// <summary>
        /// Called when the object becomes enabled and active.
        /// </summary>
        private void OnEnable()
        {
            // Replaces any renderer assigned in the inspector with the first SpriteRenderer found
            // on this object or its children, each time the object is enabled.
            AttackerSprite = GetComponentInChildren<SpriteRenderer>();
        }

        private void Update()
        {
            // Only runs in the Attack state, with a renderer and a live shoot component.
            if (GameState.GameStateManager.Instance.CurrentState() == GameState.GameState.Attack
                && AttackerSprite != null && shooter != null && shooter.Shoot != null)
            {
                if (shooter.Shoot.HasTarget)
                {
                    SetDirection(FindDirection());
                }

                // Runs even without a target, so the sprite and mask stay in step with the last
                // facing.
                if (DirectionSprites != null && DirectionSprites.Length > CurrentFacing)
                {
                    AttackerSprite.sprite = DirectionSprites[CurrentFacing].DSprite;
                    var masks = AttackerSprite.GetComponent<SpriteColorFX.SpriteColorMasks3>();
                    if (masks)
                    {
                        masks.textureMask = DirectionSprites[CurrentFacing].MaskSprite;
                    }
                }
            }
        }

        protected virtual Vector2 FindDirection()
        {
            var targetPos = shooter.Shoot.TargetCenterPosition;
            // Unit vector from this object's position to the target center.
            var direction = ((targetPos.ToVector2() - (Vector2) transform.position)).normalized;
            return direction;
        }

        protected override void CalculateCurrentFacing()
        {
            var nextFacing = global::Combat.FacingSolver.GetFacing8Direction(_direction.ToFPoint());

            // A facing without a matching sprite is ignored, and the previous facing stays.
            if(nextFacing < DirectionSprites.Length)
            {
                CurrentFacing = nextFacing;
            }
        }


        /// <summary>
        /// One facing's sprite and the mask texture that goes with it.
        /// </summary>
        [Serializable]
        public class DirectionSpriteGroup
        {
            public Texture2D MaskSprite;
            public Sprite DSprite;
        }
    }
}
