/*
 * A combat modifier whose Use runs the base behaviour, then applies an EMP through the
 * CombatBuildingManager at the chosen position and finishes in the same call.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class EmpModifier : CombatModifier
    {
        #region Constructors

        public EmpModifier( ICombatModifierView view, ModifierModel properties, ArmyActionsManager armyActionsManager, CombatBuildingManager combatBuildingManager ) 
                : base( view, properties, armyActionsManager, combatBuildingManager )
        {}

        #endregion

        #region Methods

        public override void Use( FVector position )
        {
            base.Use( position );
            // The model's Radius is passed to DoEmp as the EMP range, together with the model's
            // DurationSeconds.
            FInt range = ModifierProperties.Radius;
            FInt durationSeconds = ModifierProperties.DurationSeconds;
            CombatBuildingManager.DoEmp( position, range, durationSeconds );
            IsDone = true;
        }

        #endregion
    }
}
