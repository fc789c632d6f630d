/*
 * Holds one update's player input and building state snapshots, which
 * CombatActionProcessor.ProcessAction consumes.
 */
using System;
using System.Collections.Generic;
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

/// <summary>
/// When HasAction is false the processor reads no other field. A null TapLocation or a null
/// collection means that input is absent.
/// </summary>
public struct CombatAction
{
    public bool HasAction { get; set; }

    public FVector? TapLocation { get; set; }

    public bool IsRetreatPressed { get; set; }

    public bool IsFFPressed { get; set; }
    public bool IsEmptyModifierPressed { get; set; }
	

    public Dictionary<Guid, bool> PressedSquadButtons { get; set; }

    public List<CombatModifierType> ModifierButtons { get; set; }

    public BuildingHealthStateCommon[] HealthStates { get; set; }

    public EventBuildingDamageStateCommon[] DamageStates { get; set; }
}
