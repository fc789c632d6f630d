/*
 * A combat modifier whose Use runs the shared base behaviour, then reveals mines through the
 * MineManager and finishes in the same call.
 */
namespace Combat
{
    using Common.MathUtils.FixedPointMath;

    public class BattleRadarModifier : CombatModifier
    {
        private readonly MineManager _mineManager;

        public BattleRadarModifier( ICombatModifierView view, ModifierModel properties, ArmyActionsManager armyActionsManager, CombatBuildingManager combatBuildingManager, MineManager mineManager )
            : base( view, properties, armyActionsManager, combatBuildingManager )
        {
            _mineManager = mineManager;
        }

        public override void Use( FVector position )
        {
            base.Use( position );
            _mineManager.ShowMines();
            // IsDone is set only after the mines are shown, so it is true as soon as Use returns.
            IsDone = true;
        }
    }
}
