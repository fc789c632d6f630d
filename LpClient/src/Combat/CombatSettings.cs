/*
 * Holds global combat tuning values and a log wrapper that silences all but errors unless verbose
 * mode is on. The settings are static mutable fields seeded with built-in defaults.
 * InitializeFromConstantFile later overwrites a subset of them from the loaded combat constants.
 * It must therefore run after the configuration is available and before combat code reads these
 * values. Fields it does not touch keep their defaults.
 */
using Common.Constants;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public static class CombatLog
    {
        private static readonly IxneBex.Logging.Common.ILogger Log = IxneBex.Logging.Common.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Writes at info level, not debug level, and only when Verbose is set.
        /// </summary>
        public static void Debug(object message)
        {
            if (CombatSettings.Verbose)
            {
                Log.Info(message);
            }
        }

        public static void Info(object message)
        {
            if (CombatSettings.Verbose)
            {
                Log.Info(message);
            }
        }

        public static void Warning(object message)
        {
            if (CombatSettings.Verbose)
            {
                Log.Warn(message);
            }
        }

        /// <summary>
        /// Errors bypass the Verbose gate, so they are always written.
        /// </summary>
        public static void Error(object message)
        {
            Log.Error(message);
        }
    }

    public static class CombatSettings
    {
        /// <summary>
        /// Gates Debug, Info and Warning in CombatLog, and defaults to off.
        /// </summary>
        public static bool Verbose = false;

        /// <summary>
        /// FInt values are created from float literals through FInt.Create, so they are held in the
        /// fixed-point type the simulation math uses.
        /// </summary>
        public static FInt FailedWaypointVisibleTimeSeconds = FInt.Create(0.3f);
        public static FInt TargetActiveTimeSeconds = FInt.Create(5f);
        public static FInt WaypointActiveTimeSeconds = FInt.Create(5f);
        public static FInt WaypointRadius = FInt.Create(5f);
        public static int MaxCommands = 3;
        public static FInt FailedCommandRenewTimeSeconds = FInt.Create(1f);
        public static FInt MinSpawnDistance = FInt.Create(2f);
        public static int PercentageOfBuildingsDestroyedForFullPowerBoost = 50;

        // effect values
        public static float BlinkInterval = 1f;
        /// <summary>
        /// These float effect values are not converted to fixed point, and none of them are
        /// reloaded by InitializeFromConstantFile.
        /// </summary>
        public static float ExplosiveRoundsBlinkSpeed = 3f;
        public static float BuildingBlinkSpeed = 0.8f;
        public static float BuildingShakeAmount = 0.07f;
        public static float BuildingShakeTime = 0.3f;
        public static float BuildingShakeSpeed = 1.8f;

        // projectile impact effect
        public static float ProjectileImpactOffset = 0.6f;
        public static float ProjectileImpactMinDelay = 0.3f;

        // unit effect times
        public static float UnitBlinkTime = 1f;
        public static float FoamerEffectTime = 0.5f;

        public static float BattleRadarTimeBeforeBlink = 0.3f;

        public static float ShieldMinSpawnTime = 0.5f;
        public static float ShieldMaxSpawnTime = 2.5f;

        public static int MaxModifiers = 3;

        public static FInt FixBotNewTargetDelay = FInt.Create(0.3f);
        public static FInt CheckUnitTargetsDelay = FInt.Create(0.5f);
        public static FInt CheckUnitTargetsDelayMidDistanceAway = FInt.Create(1.0f);
        public static FInt CheckUnitTargetsDelayLargeDistanceAway = FInt.Create(3.0f);

        public static int MaxAngleForFormationAroundWaypoint = 40;
        public static int GetCloserToTargetCount = 20;
        public static FInt DistanceFromWaypoint = FInt.Create(0.05f);
        public static FInt NewPathDelay = FInt.Create(0.5f);

        public static FInt UnitDeployMinDistance = FInt.Create(1f);
        public static FInt UnitDeploymentSpeed = FInt.Create(2f);
        public static FInt UnitDeployGroupDelay = FInt.Create(0.2f);
        public static FInt UnitDeployUnitOffset = FInt.Create(1f);
        public static int DeploymentGroupSize = 5;

        /// <summary>
        /// Copies values from Conf.Instance.CombatConstant into the static fields. Most are taken
        /// as-is, so a zero in the constants replaces the default. WaypointActiveTimeSeconds and
        /// PercentageOfBuildingsDestroyedForFullPowerBoost are only replaced by positive values;
        /// for example, a configured percentage of 0 leaves 50 in place.
        /// </summary>
        public static void InitializeFromConstantFile()
        {
            CombatConstant combatConstant = Conf.Instance.CombatConstant;
            FailedWaypointVisibleTimeSeconds = FInt.Create(combatConstant.FailedWaypointVisibleTimeSeconds);
            TargetActiveTimeSeconds = FInt.Create(combatConstant.TargetActiveTimeSeconds);
            if (combatConstant.WaypointActiveTimeSeconds > 0)
                WaypointActiveTimeSeconds = FInt.Create(combatConstant.WaypointActiveTimeSeconds);
            WaypointRadius = FInt.Create(combatConstant.WaypointRadius);
            MaxCommands = combatConstant.MaxCommands;
            FailedCommandRenewTimeSeconds = FInt.Create(combatConstant.FailedCommandRenewTimeSeconds);

            if (combatConstant.PercentageOfBuildingsDestroyedForFullPowerBoost > 0)
                PercentageOfBuildingsDestroyedForFullPowerBoost = combatConstant.PercentageOfBuildingsDestroyedForFullPowerBoost;
        }
    }
}
