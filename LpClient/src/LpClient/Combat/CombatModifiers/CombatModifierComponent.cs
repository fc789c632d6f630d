/*
 * Base component for the client-side view of a combat modifier; it exposes the type set in the
 * inspector through ICombatModifierView. By default InitialAction and Use only log. Subclasses
 * override them to spawn effects and play sounds, and call base to keep the log and the use
 * metric.
 */
namespace LpClient.Combat.CombatModifiers
{
    #region Usings

    using global::Combat;

    using LpClient.Metrics;

    using CommonData.TypeEnums;

    using Common.MathUtils.FixedPointMath;

    using UnityEngine;

    #endregion

    public abstract class CombatModifierComponent : MonoBehaviour, ICombatModifierView
    {
        public CombatModifierType ModifierType;

        public CombatModifierType CombatModifierType
        {
            get
            {
                return this.ModifierType;
            }
        }

        public virtual void InitialAction()
        {
            CombatLog.Debug("Modifier initial action");
        }

        public virtual void Use(FVector position, ModifierModel modifierProperties)
        {
            CombatLog.Debug("Modifier used");
            // The enum name goes into the metric key; for example, EMP gives
            // "attack:modifier:EMP:use".
            MetricsWrapper.LogMetrics("attack:modifier:" + this.ModifierType + ":use");
        }
    }
}
