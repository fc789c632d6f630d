/*
 * Turns a 16-direction sprite toward a target facing one step at a time. A direction vector is
 * mapped to a facing index, and a coroutine moves the current facing one index every 0.1 seconds
 * the shorter way round. Facings up to the halfway point use their own DirectionSprites entry.
 * Facings past halfway reuse a mirrored entry with the sprite flipped horizontally. The file also
 * declares the serializable sprite and clip pair, and a dropship variant that turns toward the
 * world origin every frame.
 */
using System.Collections;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingSpriteAnimation
{
    /// <summary>
    /// Current limitation is applied to facing animation
    /// only confirm it can be applied for 16 direction.
    /// But support any number.
    /// Maybe need some modification to work for other type.
    /// 
    /// 
    /// Limit the facing that is allowed to be rotated by support only 8 direction then mirrored
    /// </summary>
    [System.Serializable]
    public class DirectionAnimationSpriteGroup
    {
        public Sprite DSprite = null;
        public AnimationClip DAnimation = null;
    }

    public class DropshipSpriteAnimation8Direction : SpriteAnimation8Direction
    {
        private void Update()
        {
            SetDirection(FindDirection());
        }

        protected Vector2 FindDirection()
        {
            // The negated position points from this object toward the world origin.
            return (Vector2)(-transform.position);
        }
    }

    public class SpriteAnimNMirrorDirection : AbstractSpriteDirection
    {
        protected static float DelayTurnSeconds = 0.1f;
        protected static int DirectionCount = 16;
        protected static float ManualOffsetAngle = 315f;
        public DirectionAnimationSpriteGroup[] DirectionSprites;

        protected float Angle;
        protected int Facing;
        protected Vector2 TargetDirection;
        protected int TargetFacing;
        protected bool ContinuousApplyingFacing;

        private SpriteRenderer _spriteRenderer;
        private Animator _animator;

        protected static float AngleUnit
        {
            // With 16 directions, each facing covers 22.5 degrees.
            get { return 360f / DirectionCount; }
        }

        protected static float CalculatedOffsetAngle
        {
            // Half a unit, 11.25 degrees, so each facing is centred on its angle rather than
            // starting at it.
            get { return AngleUnit / 2; }
        }

        public override void SetDirection(Vector2 direction)
        {
            // Repeating the same vector does nothing, while ForceSetDirection always recomputes
            // the target facing.
            if (direction != TargetDirection)
            {
                ForceSetDirection(direction);
            }
        }

        public override void ForceSetDirection(Vector2 direction)
        {
            TargetDirection = direction;
            TargetFacing = CalculateFacing(TargetDirection);

            // Only one turning coroutine runs at a time. A new target is picked up by the loop
            // that is already running.
            if (!ContinuousApplyingFacing)
            {
                StartCoroutine(ContinuousApplyFacing());
            }
        }

        protected virtual void OnEnable()
        {
            // Each enable resets the facing index to 3 without changing the displayed sprite.
            CurrentFacing = 3;
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _animator = GetComponent<Animator>();
        }

        private void OnDisable()
        {
            // Disabling ends a turn in progress and clears the running flag, so a later
            // ForceSetDirection call starts a new turn.
            StopAllCoroutines();
            ContinuousApplyingFacing = false;
        }

        protected override void CalculateCurrentFacing()
        {
            Angle = MathUtilsClient.GetAngle360(_direction, new Vector2(0, -1));
            Facing = (int)((Angle + CalculatedOffsetAngle + ManualOffsetAngle) / AngleUnit) % DirectionCount;
            if (Facing >= 0 && Facing != CurrentFacing)
            {
                CurrentFacing = Facing;
                ApplyFacing(CurrentFacing);
            }
        }

        public static int CalculateFacing(Vector2 direction)
        {
            float angle = MathUtilsClient.GetAngle360(direction, new Vector2(0, -1));
            // The angle against (0,-1) is shifted by 326.25 degrees in total. For example, angle 0
            // gives 326.25 / 22.5 = 14.5, so facing 14. Angle 90 gives 18.5, so 18 % 16 = 2.
            int newFacing = (int)((angle + CalculatedOffsetAngle + ManualOffsetAngle) / AngleUnit) % DirectionCount;
            return newFacing;
        }

        protected void ApplyFacing(int facing)
        {
            // With 9 entries, the limit is 17, which covers all facings 0–15. Fewer entries leave
            // the higher facings unapplied.
            if (facing < DirectionSprites.Length * 2 - 1)
            {
                DirectionAnimationSpriteGroup animationSpriteGroup = null;
                // Facings 0–8 use their entry directly. A higher facing uses entry 16 − facing,
                // flipped. For example, facing 11 uses entry 5 mirrored.
                if (facing <= DirectionCount / 2)
                {
                    animationSpriteGroup = DirectionSprites[facing];
                    _spriteRenderer.flipX = false;
                }
                else
                {
                    animationSpriteGroup = DirectionSprites[DirectionCount - facing];
                    _spriteRenderer.flipX = true;
                }
                ApplyFacing(animationSpriteGroup);
            }
        }

        protected void ApplyFacing(DirectionAnimationSpriteGroup animationSpriteGroup)
        {
            if (animationSpriteGroup != null)
            {
                if (_spriteRenderer != null)
                {
                    _spriteRenderer.sprite = animationSpriteGroup.DSprite;
                }

                if (_animator != null)
                {
                    // A new override controller replaces the first clip of the current controller
                    // with this facing's clip.
                    var newOverrideController = new AnimatorOverrideController();
                    newOverrideController.runtimeAnimatorController = _animator.runtimeAnimatorController;

                    // When the controller has no clips, only the sprite changes.
                    if (newOverrideController.clips.Length == 0)
                        return;

                    newOverrideController[newOverrideController.clips[0].originalClip.name] = animationSpriteGroup.DAnimation;
                    _animator.runtimeAnimatorController = newOverrideController;
                    _animator.Play(0);
                }
            }
        }

        protected IEnumerator ContinuousApplyFacing()
        {
            ContinuousApplyingFacing = true;

            while (CurrentFacing != TargetFacing)
            {
                int distance = TargetFacing - CurrentFacing;
                var distanceDirection = System.Math.Sign(distance);
                // Turns the shorter way round. For example, from 2 to 14 the distance is 12, which
                // is more than 8, so the facing steps down through 1, 0, 15 to 14.
                var rotateDirection = Mathf.Abs(distance) <= DirectionCount / 2 ? distanceDirection : -distanceDirection;

                var nextFacing = CurrentFacing + rotateDirection;
                // Stepping below 0 wraps to the top, so −1 becomes 15.
                if (nextFacing < 0)
                {
                    nextFacing += DirectionCount;
                }
                nextFacing %= DirectionCount;

                CurrentFacing = nextFacing;
                ApplyFacing(CurrentFacing);

                // The wait paces the turn. A half turn of 8 steps takes about 0.8 seconds.
                yield return new WaitForSeconds(DelayTurnSeconds);
            }

            // Clearing the flag lets the next ForceSetDirection start a new coroutine.
            ContinuousApplyingFacing = false;
        }
    }
}
