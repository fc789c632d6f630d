/*
 * Short command flash on a unit. When its color controller starts it, it resets any running blink
 * and swaps the sprite to the shared blink material for CombatSettings.UnitBlinkTime seconds. It
 * then restores the original material and leaves the controller.
 */
using Combat;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.Units
{
    public class UnitBlink : Blink, IUnitColorEffect
    {
        private UnitColorController _unitColorController;

        public global::Combat.ColorEffects ColorEffect
        {
            get
            {
                return global::Combat.ColorEffects.Command;
            }
        }

        public void AddToColorController()
        {
            // The controller is looked up once and created on this object if missing, so later
            // calls reuse the cached one.
            if (_unitColorController == null)
            {
                _unitColorController = GetComponent<UnitColorController>();
                if (_unitColorController == null)
                {
                    _unitColorController = gameObject.AddComponent<UnitColorController>();
                }
            }
            _unitColorController.AddColorEffect(this);
        }

        public void RemoveFromUnitColorController()
        {
            if (_unitColorController != null)
            {
                _unitColorController.RemoveColorEffect(this);
            }
        }

        public void StartEffect()
        {
            // Ending any earlier blink first restores the saved material before it is captured
            // again below, so a repeated start does not record the blink material as the original.
            StopCompletely();
            StopAllCoroutines();
            AddToColorController();
            SpriteRenderer = transform.GetComponentInChildren<SpriteRenderer>();
            if (SpriteRenderer == null)
            {
                // Second search, under the child named Graphic, used when the first lookup returns
                // null.
                SpriteRenderer = transform.FindChild("Graphic").GetComponentInChildren<SpriteRenderer>();
            }
            OriginalMaterial = SpriteRenderer.material;
            OriginalColor = SpriteRenderer.color;
            TargetMaterial = CombatPrefabContainer.Instance.BlinkMaterial;
            ColorValue = BaseColor;
            StartCoroutine(DoBlink());
        }

        private System.Collections.IEnumerator DoBlink()
        {
            ChangeMaterial();

            yield return new WaitForSeconds(CombatSettings.UnitBlinkTime);

            // Once the time elapses the effect removes itself, so the controller's Command slot
            // clears and a lower effect can take over.
            StopCompletely();
        }

        public void StopCompletely()
        {
            StopEffect();
        }

        public void StopEffect()
        {
            RemoveFromUnitColorController();
            SetOriginalMaterial();
        }
    }
}
