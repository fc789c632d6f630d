/*
 * Abstract base for steps that switch a graphics override on or off for one kind of galaxy object
 * shape, then advance at once. When OverrideGraphics is true, the subclass's Override handler is
 * subscribed to the shape's OnUpdateCompleted. The static map records which instance did the
 * subscribing, keyed by concrete type. A later instance of the same type with OverrideGraphics
 * false can then remove that earlier instance's handler.
 */
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.Utility.Generic;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public abstract class OverrideGalaxyObjectGraphicsStep : TutorialConstraintStep
    {
        /// <summary>
        /// True subscribes the override handler; false removes the one subscribed earlier for this
        /// concrete type.
        /// </summary>
        public bool OverrideGraphics;

        // The step instance whose handler is currently subscribed, per concrete step type.
        private static readonly Dictionary<System.Type, OverrideGalaxyObjectGraphicsStep> SubscribedSteps =
            new Dictionary<System.Type, OverrideGalaxyObjectGraphicsStep>();

        protected abstract GalaxyObjectShape ObjectShape { get; }

        protected abstract void Override(GalaxyObject view);

        protected override void OnEnable()
        {
            base.OnEnable();

            if (OverrideGraphics)
            {
                ObjectShape.OnUpdateCompleted += Override;
                // Keyed by concrete type so the home and alliance subclasses keep separate
                // entries; a newer subscriber replaces the stored instance.
                SubscribedSteps[GetType()] = this;
            }
            else
            {
                OverrideGalaxyObjectGraphicsStep subscribed;
                if (SubscribedSteps.TryGetValue(GetType(), out subscribed))
                {
                    // Removes the delegate bound to the instance that subscribed. A handler bound
                    // to this instance would not match it.
                    ObjectShape.OnUpdateCompleted -= subscribed.Override;
                    SubscribedSteps.Remove(GetType());
                }
                else
                {
                    ObjectShape.OnUpdateCompleted -= Override;
                }
            }

            // Both branches advance immediately; the step has no waiting of its own.
            GoToNextStep();
        }
    }
}
