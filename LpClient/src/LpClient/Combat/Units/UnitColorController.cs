/*
 * Per-unit arbiter that lets only one color effect run at a time. Effects register in a slot
 * chosen by their ColorEffect value and unregister by clearing it. Each Update tries the slots in
 * a fixed order. An effect starts only when its type compares greater than the one currently
 * running, and every registered effect is stopped first. When the running effect's slot empties,
 * the current type falls back to None, so the registered effect with the highest enum value ends
 * up shown.
 */
using Combat;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.Units
{
    public class UnitColorController : MonoBehaviour
    {
        private IUnitColorEffect _blackHolePull;
        private IUnitColorEffect _corrosion;
        /// <summary>
        /// Type of the effect currently started. It is compared with the &lt; operator, so the
        /// enum's numeric order acts as the priority.
        /// </summary>
        private global::Combat.ColorEffects _currentColorEffect;
        private IUnitColorEffect _explosiveRounds;
        private IUnitColorEffect _overchargeBlink;
        private IUnitColorEffect _unitBlink;

        public void AddColorEffect(IUnitColorEffect colorEffect)
        {
            switch (colorEffect.ColorEffect)
            {
                case global::Combat.ColorEffects.Command:
                    // A second Command registration while one is already held resets the current
                    // type, so TrySetEffect can start the blink again, provided None compares
                    // below Command.
                    if (_unitBlink != null)
                    {
                        _currentColorEffect = global::Combat.ColorEffects.None;
                    }
                    _unitBlink = colorEffect;
                    break;
                case global::Combat.ColorEffects.BlackHole:
                    _blackHolePull = colorEffect;
                    break;
                case global::Combat.ColorEffects.Corroder:
                    _corrosion = colorEffect;
                    break;
                case global::Combat.ColorEffects.Overcharge:
                    _overchargeBlink = colorEffect;
                    break;
                case global::Combat.ColorEffects.ExplosiveRounds:
                    _explosiveRounds = colorEffect;
                    // Any other enum value registers nothing.
                    break;
            }
        }

        public void RemoveColorEffect(IUnitColorEffect colorEffect)
        {
            switch (colorEffect.ColorEffect)
            {
                case global::Combat.ColorEffects.Command:
                    // Clears the slot by type alone, so removing any Command effect clears
                    // whichever one is held.
                    _unitBlink = null;
                    break;
                case global::Combat.ColorEffects.BlackHole:
                    _blackHolePull = null;
                    break;
                case global::Combat.ColorEffects.Corroder:
                    _corrosion = null;
                    break;
                case global::Combat.ColorEffects.Overcharge:
                    _overchargeBlink = null;
                    break;
                case global::Combat.ColorEffects.ExplosiveRounds:
                    _explosiveRounds = null;
                    break;
            }
        }

        private void Update()
        {
            TrySetEffect(global::Combat.ColorEffects.Command, _unitBlink);
            TrySetEffect(global::Combat.ColorEffects.BlackHole, _blackHolePull);
            TrySetEffect(global::Combat.ColorEffects.Corroder, _corrosion);
            TrySetEffect(global::Combat.ColorEffects.Overcharge, _overchargeBlink);
            TrySetEffect(global::Combat.ColorEffects.ExplosiveRounds, _explosiveRounds);
        }

        private void TrySetEffect(global::Combat.ColorEffects colorEffectType, IUnitColorEffect effect)
        {
            // Example: Corroder is running and BlackHole is registered. BlackHole starts only if
            // its value is greater than Corroder's; otherwise it waits in its slot until Corroder
            // goes.
            if ((effect != null) && (_currentColorEffect < colorEffectType))
            {
                StopEffects();
                effect.StartEffect();
                _currentColorEffect = colorEffectType;
            }
            // Without this reset the current type would stay at a removed effect and block every
            // lower one from starting.
            if ((effect == null) && (_currentColorEffect == colorEffectType))
            {
                _currentColorEffect = global::Combat.ColorEffects.None;
            }
        }

        private void StopEffects()
        {
            // Stops every registered effect, not only the running one, but leaves them all
            // registered so they remain candidates.
            if (_unitBlink != null)
            {
                _unitBlink.StopEffect();
            }
            if (_blackHolePull != null)
            {
                _blackHolePull.StopEffect();
            }
            if (_corrosion != null)
            {
                _corrosion.StopEffect();
            }
            if (_overchargeBlink != null)
            {
                _overchargeBlink.StopEffect();
            }
            if (_explosiveRounds != null)
            {
                _explosiveRounds.StopEffect();
            }
        }
    }
}
