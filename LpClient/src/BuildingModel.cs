/*
 * Wraps one building's runtime record (type, level and position) and exposes its combat and layout
 * stats by looking them up in the shared configuration for its type. Each stat getter fetches the
 * constant data again through Conf.Instance. Per-level values index their array with the record's
 * current level, so a level change on the record shows up on the next read. When a per-level array
 * is too short, several getters log an error that names the stat and return a fixed default
 * instead of throwing. Combat code reads these values to set up health and shooting.
 */
using System;
using Assets.UnityPackages.Common;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using CommonData.EntityCommons;

using CommonData.TypeEnums;
using IxneBex.Logging.Common;

public class BuildingModel
{
    private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    public FInt AoeRange
    {
        get
        {
            // AoeRange is the only array here that is also checked for null, so a missing array
            // takes the same logged fallback of 1 as one that is too short.
            if (BuildingConstantData.AoeRange != null && BuildingConstantData.AoeRange.Length > BuildingCommon.Level)
            {
                return new FInt(BuildingConstantData.AoeRange[BuildingCommon.Level]);
            }

            LogConfigError("aoe range");
            return new FInt(1d);
        }
    }

    public FInt ActiveTimeSeconds
    {
        get { return new FInt(BuildingConstantData.ActiveTimeSeconds); }
    }

    public BuildingCommon BuildingCommon { get; private set; }
    /// <summary>
    /// Nothing is cached: each access asks Conf for the constant record that matches Type, so every
    /// stat getter below repeats this lookup on each read.
    /// </summary>
    public BuildingConstant BuildingConstantData
    {
        get
        {
            return Conf.Instance.GetBuildingConstant(Type);
        }
    }

    /// <summary>
    /// Built from the record's stored X and Y coordinates. BuildingShoot uses it as the origin of
    /// shots and as the reference point for aiming.
    /// </summary>
    public FVector CenterPosition
    {
        get
        {
            var x = BuildingCommon.PositionX;
            var y = BuildingCommon.PositionY;
            return new FVector(x, y);
        }
    }

    public ResourceGroupConstant Costs
    {
        get { return BuildingConstantData.UpgradeCost[BuildingCommon.Level]; }
    }

    public int CurrentFacing { get; set; }

    public int Damage
    {
        get
        {
            // The level must be below the array length. For example, with three configured damage
            // values, levels 0 to 2 read them, while level 3 logs an error and yields 0 damage.
            if (BuildingConstantData.Damage.Length > BuildingCommon.Level)
            {
                return BuildingConstantData.Damage[BuildingCommon.Level];
            }

            LogConfigError("damage");
            return 0;
        }
    }

    public FInt DamageRange
    {
        get
        {
            if (BuildingConstantData.DamageRange.Length > BuildingCommon.Level)
            {
                return new FInt(BuildingConstantData.DamageRange[BuildingCommon.Level]);
            }

            LogConfigError("damage range");
            return new FInt(1d);
        }
    }

    public FInt FireRate
    {
        get
        {
            if (BuildingConstantData.FireRate.Length > BuildingCommon.Level)
            {
                return new FInt(BuildingConstantData.FireRate[BuildingCommon.Level]);
            }

            LogConfigError("fire rate");
            return new FInt(1d);
        }
    }

    public int FirstSectorProbabilityPercentage
    {
        get { return BuildingConstantData.FirstSectorProbabilityPercentage; }
    }

    public FInt FirstSectorRadius
    {
        get { return new FInt(BuildingConstantData.FirstSectorRadius); }
    }

    public FVector InnerSize
    {
        get
        {
            // Each axis falls back to the full footprint separately when its inner size is 0. For
            // example, InnerSizeX 0 with SizeX 3 and InnerSizeY 2 gives an inner size of (3, 2).
            return new FVector(
                BuildingConstantData.InnerSizeX != 0 ? BuildingConstantData.InnerSizeX : BuildingConstantData.SizeX,
                BuildingConstantData.InnerSizeY != 0 ? BuildingConstantData.InnerSizeY : BuildingConstantData.SizeY
            );
        }
    }

    public int MaxHealth
    {
        get
        {
            // A missing entry logs an error and yields 10. CombatBuilding.Initialize then adds its
            // boost to whichever value comes back.
            if (BuildingConstantData.MaxHealth.Length > BuildingCommon.Level)
            {
                return BuildingConstantData.MaxHealth[BuildingCommon.Level];
            }

            LogConfigError("max health");
            return 10;
        }
    }

    public FInt MinPullDistance
    {
        get { return new FInt(BuildingConstantData.MinPullDistance); }
    }

    public FInt MinRange
    {
        get
        {
            // Starts at 0 so that any failure during the lookup leaves a zero minimum range.
            FInt result = new FInt(0d);
            // Any exception while reading the entry, such as from a short or null array, is caught
            // silently, and no log entry is written.
            try
            {
                result = new FInt(BuildingConstantData.MinRange[BuildingCommon.Level]);
            }
            catch (Exception)
            {
            }

            return result;
        }
    }

    public int HitChancePercentage
    {
        get { return BuildingConstantData.HitChancePercentage; }
    }

    public int CorrosionFromHitChancePercentage
    {
        get { return BuildingConstantData.CorrosionFromHitChancePercentage; }
    }

    public FInt OvertimeDamageDurationSeconds
    {
        get { return new FInt(BuildingConstantData.OvertimeDamageDurationSeconds); }
    }

    public FInt OvertimeDamageInterval
    {
        get { return new FInt(BuildingConstantData.OvertimeDamageInterval); }
    }

    public int OvertimeDamage
    {
        get
        {
            if (BuildingConstantData.OvertimeDamage.Length > BuildingCommon.Level)
            {
                return BuildingConstantData.OvertimeDamage[BuildingCommon.Level];
            }

            // Without an entry for this level, overtime damage falls back to 5 per application
            // after logging.
            LogConfigError("overTimeDamage");
            return 5;
        }
    }

    public FVector[] ProjectilePositionsPrimary
    {
        // Converts the configured primary projectile offsets for the current level into
        // fixed-point vectors. The level is cast to int for the converter.
        get { return ProjectilePositionConverter.Convert(BuildingConstantData.ProjectilePositionsPrimary, (int)BuildingCommon.Level); }
    }

    public FInt PullSpeed
    {
        get { return new FInt(BuildingConstantData.PullSpeed); }
    }

    public int RandomTargetProbabilityPercentage
    {
        get { return BuildingConstantData.RandomTargetProbabilityPercentage; }
    }

    public FInt Range
    {
        get
        {
            if (BuildingConstantData.Range.Length > BuildingCommon.Level)
            {
                return new FInt(BuildingConstantData.Range[BuildingCommon.Level]);
            }

            // With no range configured for this level, the building falls back to a range of 3
            // after logging.
            LogConfigError("range");
            return new FInt(3d);
        }
    }

    public FInt RapidFireDelaySeconds
    {
        get { return new FInt(BuildingConstantData.RapidFireDelaySeconds); }
    }

    public FInt RecoveryTimeSeconds
    {
        get { return new FInt(BuildingConstantData.RecoveryTimeSeconds); }
    }

    public int SecondSectorProbabilityPercentage
    {
        get { return BuildingConstantData.SecondSectorProbabilityPercentage; }
    }

    public FInt SecondSectorRadius
    {
        get { return new FInt(BuildingConstantData.SecondSectorRadius); }
    }

    public int ShieldHealth
    {
        get { return BuildingConstantData.ShieldHp[BuildingCommon.Level]; }
    }

    public FVector Size
    {
        get
        {
            return new FVector(BuildingConstantData.SizeX, BuildingConstantData.SizeY);
        }
    }

    public int ThirdSectorProbabilityPercentage
    {
        get { return BuildingConstantData.ThirdSectorProbabilityPercentage; }
    }

    public FInt ThirdSectorRadius
    {
        get { return new FInt(BuildingConstantData.ThirdSectorRadius); }
    }

    public BuildingType Type { get; private set; }

    public BuildingModel(BuildingCommon buildingCommon)
    {
        // Type is captured once from the record and cast to the enum. Because Type has only a
        // private setter set here, later changes to the record's Type field do not change which
        // config is looked up.
        Type = (BuildingType)buildingCommon.Type;
        BuildingCommon = buildingCommon;
    }

    private void LogConfigError(string propertyName)
    {
        // The message names the stat, the building type and the level, so a missing config entry
        // can be found.
        _logger.Error($"{propertyName} for {(BuildingType)BuildingCommon.Type} at level {BuildingCommon.Level} not defined in config!");
    }
}
