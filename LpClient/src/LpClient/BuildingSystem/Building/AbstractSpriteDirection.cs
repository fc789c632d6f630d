/*
 * Base for sprites that face one of several discrete directions. Subclasses turn a direction
 * vector into a facing index in CalculateCurrentFacing, and setting CurrentFacing raises
 * DirectionChanged.
 */
using System;
using Combat;
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    public abstract class AbstractSpriteDirection : MonoBehaviour
    {
        private int _facing;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<int> DirectionChanged = a => { };

        /// <summary>
        /// Last requested direction; it defaults to straight down, (0, -1).
        /// </summary>
        protected Vector2 _direction = new Vector2(0, -1);

        public virtual int CurrentFacing
        {
            get { return _facing; }
            protected set
            {
                // Listeners run before the new value is stored, so reading CurrentFacing inside a
                // handler still returns the previous facing. The event fires even when the value
                // does not change.
                DirectionChanged(value);
                _facing = value;
            }
        }

        /// <summary>
        ///     Setting direction will update CurrentFacing and trigger DirectionChanged event accordingly.
        /// </summary>
        /// <param name="direction"></param>
        public abstract void SetDirection(Vector2 direction);

        public abstract void ForceSetDirection(Vector2 direction);

        protected abstract void CalculateCurrentFacing();
    }
}
