/*
 * Wraps a unit's shared data and exposes its combat stats as fixed-point or integer values read
 * from the unit constants for its type. Level-dependent stats index their arrays by the unit's
 * level, so the level must be within each array's bounds.
 */
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Utilities;
using UnityEngine;
using System;
using Common.MathUtils.FixedPointMath;
using Assets.UnityPackages.Common;

public class UnitModel
{
    public UnitModel(UnitCommon unitCommon)
    {
        UnitCommon = unitCommon;

        // The chain arrays are converted once here and stay null when the constants do not define
        // them.
        if (UnitConstant.ChainChancePercentage != null)
            ChainChance = UnitConstant.ChainChancePercentage.Select(c => new FInt(c)).ToArray();
        if (UnitConstant.ChainDamageMultiplier != null)
            ChainDamageMultiplier = UnitConstant.ChainDamageMultiplier.Select(c => new FInt(c)).ToArray();
    }

    public UnitCommon UnitCommon { get; private set; }

    /// <summary>
    /// Not cached: each access queries Conf.Instance by the unit's current type, so every stat
    /// property repeats this lookup.
    /// </summary>
    public UnitConstant UnitConstant
    {
        get { return Conf.Instance.GetUnitConstant(UnitCommon.Type); }
    }

    public FInt AoeRadius
    {
        get { return new FInt(UnitConstant.AoeRadius); }
    }

    public FInt[] ChainChance { get; private set; }

    public FInt[] ChainDamageMultiplier { get; private set; }

    /// <summary>
    /// Indexes by level: a level-2 unit reads element 2 of the ChainRange array.
    /// </summary>
    public FInt ChainRange
    {
        get { return new FInt(UnitConstant.ChainRange[(int)UnitCommon.Level]); }
    }

    public int Damage
    {
        get { return UnitConstant.Damage[(int)UnitCommon.Level]; }
    }

    public FInt FollowingRocketDelaySeconds
    {
        get { return new FInt(UnitConstant.FollowingRocketDelaySeconds); }
    }

    public int Health
    {
        get { return UnitConstant.Health[(int)UnitCommon.Level]; }
    }

    public int HitChancePercentage
    {
        get { return UnitConstant.HitChancePercentage[(int)UnitCommon.Level]; }
    }

    public FInt Range
    {
        get { return new FInt(UnitConstant.Range[(int)UnitCommon.Level]); }
    }

    public FInt ProjectileVelocity
    {
        get { return new FInt(UnitConstant.ProjectileVelocity); }
    }

    /// <summary>
    /// Converted through ProjectilePositionConverter on each read.
    /// </summary>
    public FVector[] ProjectilePositionsPrimary
    {
        get { return ProjectilePositionConverter.Convert(UnitConstant.ProjectilePositionsPrimary); }
    }
    
    public FInt StealthGainFromBuilding
    {
        get { return new FInt(UnitConstant.StealthGainFromBuilding); }
    }

    public FInt StealthMax
    {
        get { return new FInt(UnitConstant.StealthMax[(int)UnitCommon.Level]); }
    }

    public FInt StealthRegenerationPerSecond
    {
        get { return new FInt(UnitConstant.StealthRegenerationPerSecond); }
    }

    public FInt TimeInStealthSeconds
    {
        get { return new FInt(UnitConstant.TimeInStealthSeconds); }
    }

    public FInt TargetAreaRadius
    {
        get { return new FInt(UnitConstant.TargetAreaRadius); }
    }

    public UnitType UnitType => (UnitType)UnitCommon.Type;
}
