/*
 * Turns calls from the combat logic into UI and scene changes for combat modifiers. Selecting,
 * deselecting, disabling and adding slots are passed on to ModifierUi, and select and deselect are
 * also logged as metrics. InstantiatePickupEffect flies a type-specific pickup prefab along a
 * Bezier curve from the pickup's screen position to the slot it will fill.
 * CreateCombatModifierView spawns the type's modifier prefab under this object and returns its
 * component as the view the combat logic drives.
 */
namespace LpClient.Combat.CombatModifiers
{
    #region Usings

    using System;

    using CommonData.TypeEnums;

    using Common.MathUtils.FixedPointMath;

    using global::Combat;

    using LpClient.Combat.UI;
    using LpClient.Effects;
    using LpClient.NewInputSystem.InputProcessingWrapper.UI;

    using UnityEngine;

    #endregion

    public class ModifierManagerComponent : MonoBehaviour, IModifierManagerView
    {
        public GameObject BattleRadarPrefab;
        public GameObject EmpPrefab;
        public GameObject ExplosiveRoundsPrefab;
        public GameObject OverchargePrefab;
        public GameObject RepairBlastPrefab;
        public ModifierUi ModifierUi;

        public GameObject PickupEffectEMP;
        public GameObject PickupEffectBattleRadar;
        public GameObject PickupEffectOvercharge;
        public GameObject PickupEffectRepairBlast;
        public GameObject PickupEffectExposiveRounds;

        /// <summary>
        /// Remembers the last selected type only so that the deselect metric can name it.
        /// </summary>
        private CombatModifierType _currentSelected;

        public void Initialize()
        {
            ModifierUi.InitEmptySlots();
        }

        public void SelectModifier(CombatModifierType type)
        {
            _currentSelected = type;
            Metrics.MetricsWrapper.LogMetrics("attack:modifier:" + type + ":select");
            ModifierUi.Select(type);
        }

        public void DeselectModifier()
        {
            // The stored type is not reset here. A second deselect logs the same type again, and a
            // deselect before any selection logs the enum's default value.
            Metrics.MetricsWrapper.LogMetrics("attack:modifier:" + this._currentSelected + ":deselect");
            ModifierUi.Deselect();
        }

        public void DisableModifier(CombatModifierType type)
        {
            ModifierUi.Disable(type);
        }

        /// <summary>
        /// instantiatedCount goes to ModifierUi.AddButton as its first argument.
        /// </summary>
        public void AddModifier(CombatModifierType type, int instantiatedCount)
        {
            ModifierUi.AddButton(instantiatedCount, type);
        }

        public void InstantiatePickupEffect(CombatModifierType type, FVector worldPosition, float duration, int modifierNumber)
        {
            GameObject effect;
            // Each supported type maps to its own pickup prefab field.
            switch (type)
            {
                case CombatModifierType.EMP:
                    effect = Instantiate(this.PickupEffectEMP) as GameObject;
                    break;
                case CombatModifierType.ExplosiveRounds:
                    effect = Instantiate(this.PickupEffectExposiveRounds) as GameObject;
                    break;
                case CombatModifierType.RepairBlast:
                    effect = Instantiate(this.PickupEffectRepairBlast) as GameObject;
                    break;
                case CombatModifierType.OverCharge:
                    effect = Instantiate(this.PickupEffectOvercharge) as GameObject;
                    break;
                case CombatModifierType.BattleRadar:
                    effect = Instantiate(this.PickupEffectBattleRadar) as GameObject;
                    break;
                default:
                    effect = null;
                    break;
            }

            // Parented under the modifier UI so the effect lives in the same hierarchy as the slot
            // buttons, with its scale reset to 1.
            effect.transform.parent = this.ModifierUi.transform;
            effect.transform.localScale = new Vector3(1, 1, 1);
            // The fixed-point world position is converted, then mapped through
            // UIBuildingFollowing.GetCameraPosition. PowerParticleSpawner places its particles the
            // same way.
            Vector3 startPosition = UIBuildingFollowing.GetCameraPosition(worldPosition.Convert());
            effect.transform.position = startPosition;
            Vector3 endPosition = ModifierUi.GetNextButtonPosition(modifierNumber);
            // The code treats the slot point as local to ModifierUi and converts it to world
            // space, so both ends of the curve are world positions.
            endPosition = this.ModifierUi.transform.TransformPoint(endPosition);
            // duration sets how long the flight lasts; PowerParticleSpawner passes a fixed 1 here.
            effect.GetComponent<Bezier>().StartBezier(
                startPosition,
                endPosition,
                duration,
                true,
                false);
        }

        public ICombatModifierView CreateCombatModifierView(CombatModifierType type)
        {
            GameObject combatModifierObject;
            switch (type)
            {
                case CombatModifierType.BattleRadar:
                    combatModifierObject = Instantiate(this.BattleRadarPrefab) as GameObject;
                    break;
                case CombatModifierType.EMP:
                    combatModifierObject = Instantiate(this.EmpPrefab) as GameObject;
                    break;
                case CombatModifierType.ExplosiveRounds:
                    combatModifierObject = Instantiate(this.ExplosiveRoundsPrefab) as GameObject;
                    break;
                case CombatModifierType.OverCharge:
                    combatModifierObject = Instantiate(this.OverchargePrefab) as GameObject;
                    break;
                case CombatModifierType.RepairBlast:
                    combatModifierObject = Instantiate(this.RepairBlastPrefab) as GameObject;
                    break;
                default:
                    // Unlike the pickup effect, an unknown type fails loudly here, with the type
                    // named in the message.
                    throw new Exception("Not supported modifier type " + type);
            }

            // Kept under the manager so every live modifier view shares one parent.
            combatModifierObject.transform.parent = this.transform;
            // Returns the subclass on the prefab, such as OverchargeModifierComponent; if the
            // prefab has none, the result is null.
            return combatModifierObject.GetComponent<CombatModifierComponent>();
        }
    }
}
