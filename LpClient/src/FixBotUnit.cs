/*
 * Adapts the healer bot to the general unit interface. It cannot be controlled, ignores targets
 * given from outside in favour of FixBotShoot's own search, stops healing on retreat, and searches
 * again when its target unit is destroyed.
 */
using Common.MathUtils.FixedPointMath;
using UnityEngine;

public class FixBotUnit : Unit
{
    #region Constructors

    public FixBotUnit(Combat.Units.IUnitView view, Combat.UnitShoot unitShoot, UnitData unitData, Combat.UnitMove unitMove, UnitModel unitModel, 
        Combat.UnitDeploy unitDeploy, Combat.Health health, Combat.GridManager gridManager, Combat.CombatBuildingManager combatBuildingManager, Combat.MineManager mineManager, Common.Utilities.IRandomGenerator randomGenerator) : 
        base(view, unitShoot, unitData, unitMove, unitModel, unitDeploy, health, gridManager, combatBuildingManager, mineManager, randomGenerator)
    {
    }

    #endregion
    
    #region Properties

    public override bool CanBeControlled     { get { return false; } }
    /// <summary>
    /// Assumes the unit was built with a FixBotShoot; the cast fails otherwise.
    /// </summary>
    private Combat.FixBotShoot FixBotShoot    { get { return (Combat.FixBotShoot)UnitShoot; } }

    #endregion

    #region Methods

    public override void Retreat(FVector position)
    {
        base.Retreat(position);
        FixBotShoot.StopHeal();
    }

    public override void SetTarget(Combat.ShootTarget shootTarget)
    {
        // The shootTarget argument is not used; the bot picks its own target.
        FixBotShoot.FindNewTarget();
    }

    public override void OnTargetUnitDestroyed()
    {
        base.OnTargetUnitDestroyed();
        // Clearing the old target first keeps the search from reusing it.
        FixBotShoot.StopHeal();
        FixBotShoot.FindNewTarget();
    }

    #endregion
}
