/*
 * Turns a sprite directioner toward the shooter's target while the game state is Attack or None.
 * It passes each facing the directioner reports back to the shooter as the shooter's sprite
 * facing. A missing shooter or directioner is filled in on enable, the shooter from a parent and
 * the directioner from this object. The DirectionChanged handler is attached at most once and
 * removed on destroy. Subclasses override FindDirection to change how the aim vector is computed.
 */
using UnityEngine;
using LpClient.Combat;
using LpClient.Combat.Shoot;
using LpClient.GameState;
using LpClient.Utility;

namespace LpClient.BuildingSystem.Building.BuildingSpriteAnimation
{
    public class AttackDirectionFollower : MonoBehaviour
    {
        [Header("Optional")]
        public ShootComponent shooter;
        public AbstractSpriteDirection directioner;

        private BuildingProperties _properties;
        private bool _attachDone;

        /// <summary>
        /// The last direction pushed to the directioner. It starts at zero, so the first targeted
        /// direction is always pushed.
        /// </summary>
        protected Vector2 LastDirection = Vector2.zero;


        protected Vector2 TargetCenterPos
        {
            get
            {
                // Converts the shooter's fixed-point target centre to a Unity vector.
                var pos = FPointConversionUtilities.ToVector2(shooter.Shoot.TargetCenterPosition);
                return pos;
            }
        }

        private void OnEnable()
        {
            if (shooter == null)
            {
                shooter = transform.GetComponentInParentRecursive<ShootComponent>();
            }

            if (directioner == null)
            {
                directioner = transform.GetComponent<AbstractSpriteDirection>();
            }

            // The flag keeps repeated enable calls from subscribing the handler more than once.
            if (directioner && !_attachDone)
            {
                directioner.DirectionChanged += DirectionChanged;
                _attachDone = true;
            }
            
        }

        private void OnDestroy()
        {
            if (directioner != null)
            {
                directioner.DirectionChanged -= DirectionChanged;
                _attachDone = false;
            }
        }

        private void Start()
        {
            _properties = transform.GetComponentInParentRecursive<BuildingProperties>();
        }

        private void Update()
        {
            var currentGameState = GameStateManager.Instance.CurrentState();
            if (currentGameState == GameState.GameState.Attack || currentGameState == GameState.GameState.None)
            {
                if (directioner != null && shooter != null && shooter.Shoot != null)
                {
                    var direction = FindDirection();

                    if (CheckNeedUpdate(direction))
                    {
                        directioner.ForceSetDirection(direction);
                    }
                }
            }
        }

        protected virtual Vector2 FindDirection()
        {
            // Returns the raw, unnormalised vector from the parent building to the target centre.
            // _properties is set in Start.
            var position = (Vector2)_properties.transform.position;
            return TargetCenterPos - position;
        }

        private bool CheckNeedUpdate(Vector2 direction)
        {
            // Updates only when the direction changed and the shooter has a target. Without a
            // target, the last direction is kept.
            var isNeedUpdate = LastDirection != direction && shooter.Shoot.HasTarget;

            if (isNeedUpdate)
            {
                LastDirection = direction;
            }

            return isNeedUpdate;
        }

        private void DirectionChanged(int newDirection)
        {
            if (shooter != null)
            {
                // Keeps the shooter's sprite facing in step with the facing the directioner
                // actually shows.
                shooter.SetSpriteFacing(newDirection);
            }
        }
    }
}
