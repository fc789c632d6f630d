/*
 * View for one combat modifier type: an initial action, then use at a fixed-point position with
 * modifier properties.
 */
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.TypeEnums;

namespace Combat
{
	public interface ICombatModifierView
	{
		CombatModifierType CombatModifierType { get; }

		void InitialAction();
		void Use(FVector position, ModifierModel modifierProperties);
	}
}
