/*
 * Records a player's combat actions into an AttackDailyTasksCommon by listening to squad, waypoint
 * and modifier events from the given managers. Flags start in their assumed state and events flip
 * them. Any modifier clears DoNotUseModifiers, and the third one sets UseAllModifiers. A fix bot
 * clears DoNotUseHealers, a second squad clears UseOnlyOneSquad, and a failed waypoint clears
 * DoNotDoInvalidWaypoints. Per-type counts grow with each deployed unit.
 */
using CommonData.EntityCommons;
using Combat;
using CommonData.TypeEnums;
using System;
using Common.MathUtils.FixedPointMath;


public class CombatDailyTaskListener
{
    private readonly ArmyControl _armyControl;
    private readonly ArmySpawner _armySpawner;
    private readonly ModifierManager _modifierManager;
    private int _modifiersDeployed;
    private int _squadsDeployed;

    public CombatDailyTaskListener(ArmyControl armyControl, ArmySpawner armySpawner, ModifierManager modifierManager)
    {
        _armyControl = armyControl;
        _armySpawner = armySpawner;
        _modifierManager = modifierManager;
        SubscribeToEvents();
        // The handlers below only move these flags away from their starting values, never back.
        CombatDailyTasksCommon = new AttackDailyTasksCommon()
        {
            UseAllModifiers = false,
            DoNotUseModifiers = true,
            DoNotUseHealers = true,
            UseOnlyOneSquad = true,
            DoNotDoInvalidWaypoints = true
        };
    }

    public AttackDailyTasksCommon CombatDailyTasksCommon { get; private set; }

    private void SubscribeToEvents()
    {
        _armySpawner.OnSquadDeployed += ArmySpawnerOnSquadDeployed;
        _armyControl.OnWaypointSet += HandleWaypointSet;
        _modifierManager.OnModifierPlaced += HandleModifierPlaced;
    }

    /// <summary>
    /// Only the third placement sets UseAllModifiers, and later placements leave it true.
    /// </summary>
    private void HandleModifierPlaced(FVector fVector)
    {
        CombatDailyTasksCommon.DoNotUseModifiers = false;
        _modifiersDeployed++;
        if (_modifiersDeployed == 3)
        {
            CombatDailyTasksCommon.UseAllModifiers = true;
        }
    }

    /// <summary>
    /// Only failed waypoints matter, and one is enough to clear the flag for the rest of the
    /// attack.
    /// </summary>
    private void HandleWaypointSet(bool success, FVector fVector, Guid waypointId)
    {
        if (!success)
        {
            CombatDailyTasksCommon.DoNotDoInvalidWaypoints = false;
        }
    }

    /// <summary>
    /// Each unit in the squad is counted by type, and types not listed are ignored. For example, a
    /// squad of two tanks adds 2 to TanksUsed.
    /// </summary>
    private void ArmySpawnerOnSquadDeployed(UnitType[] unitTypes, FVector fVector)
    {
        CountSquadsDeployed();
        foreach (UnitType unitType in unitTypes)
        {
            if (unitType == UnitType.Fighter)
            {
                CombatDailyTasksCommon.FightersUsed++;
            }

            if (unitType == UnitType.Tank)
            {
                CombatDailyTasksCommon.TanksUsed++;
            }

            if (unitType == UnitType.Sniper)
            {
                CombatDailyTasksCommon.SnipersUsed++;
            }

            if (unitType == UnitType.FixBot)
            {
                CombatDailyTasksCommon.FixbotsUsed++;
                CombatDailyTasksCommon.DoNotUseHealers = false;
            }

            if (unitType == UnitType.Tesla)
            {
                CombatDailyTasksCommon.TeslasUsed++;
            }

            if (unitType == UnitType.Shield)
            {
                CombatDailyTasksCommon.AntiShieldsUSed++;
            }
        }
    }

    /// <summary>
    /// The first squad keeps UseOnlyOneSquad true, and the second clears it.
    /// </summary>
    private void CountSquadsDeployed()
    {
        _squadsDeployed++;
        if (_squadsDeployed > 1)
        {
            CombatDailyTasksCommon.UseOnlyOneSquad = false;
        }
    }
}
