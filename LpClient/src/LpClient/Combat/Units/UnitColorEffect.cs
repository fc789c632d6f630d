/*
 * Base class for unit color effects that register themselves with a UnitColorController on the
 * same object, creating one if needed. Subclasses supply the effect type and how it starts and
 * stops.
 */
using Combat;
using UnityEngine;

namespace LpClient.Combat.Units
{
    public abstract class UnitColorEffect : MonoBehaviour, IUnitColorEffect
    {
        private UnitColorController _unitColorController;
        public abstract global::Combat.ColorEffects ColorEffect { get; }
        public abstract void StartEffect();
        public abstract void StopEffect();

        public void AddToColorController()
        {
            _unitColorController = GetComponent<UnitColorController>();
            if (_unitColorController == null)
            {
                _unitColorController = gameObject.AddComponent<UnitColorController>();
            }
            _unitColorController.AddColorEffect(this);
        }

        protected void RemoveFromUnitColorController()
        {
            if (_unitColorController != null)
            {
                _unitColorController.RemoveColorEffect(this);
            }
        }

        public void StopCompletely()
        {
            // Stops before unregistering; StopEffect alone leaves the slot filled, so the
            // controller may start the effect again.
            StopEffect();
            RemoveFromUnitColorController();
        }
    }
}
