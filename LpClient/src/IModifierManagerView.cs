/*
 * Modifier manager view contract: creates a view for each modifier type, and marks modifiers as
 * selected, deselected, disabled or added with a count. It also spawns pickup effects at a
 * fixed-point world position for a given duration.
 */
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;

public interface IModifierManagerView
{
	Combat.ICombatModifierView CreateCombatModifierView(CombatModifierType modifierType);

	void Initialize();

	void DeselectModifier();

	void SelectModifier(CombatModifierType type);

	void DisableModifier(CombatModifierType type);

	void AddModifier(CombatModifierType type, int instantiatedCount);

	void InstantiatePickupEffect(CombatModifierType modifierType, FVector worldPosition, float duration, int modifierNumber);
}
