/*
 * A combat modifier whose Use runs the base behaviour, then gives a temporary damage boost through
 * ArmyActionsManager around the chosen position and is done as soon as Use returns.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ExplosiveRoundsModifier : CombatModifier
    {
        #region Constructors

        public ExplosiveRoundsModifier( ICombatModifierView view, ModifierModel properties, ArmyActionsManager armyActionsManager, CombatBuildingManager combatBuildingManager ) 
                : base( view, properties, armyActionsManager, combatBuildingManager )
        {}

        #endregion

        #region Methods

        public override void Use( FVector position )
        {
            base.Use( position );

            FInt radius = ModifierProperties.Radius;
            FInt durationSeconds = ModifierProperties.DurationSeconds;
            // DamageIncrease is a plain int, while the radius and duration are fixed-point values.
            int damageIncrease = ModifierProperties.DamageIncrease;
            ArmyActionsManager.DoTemporaryDamageboost( position, radius, durationSeconds, damageIncrease );
            IsDone = true;
        }

        #endregion
    }
}
