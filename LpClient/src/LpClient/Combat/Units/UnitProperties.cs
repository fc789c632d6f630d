/*
 * Read-only stats for one unit, looked up from Conf by the type in UnitCommon. Scalar stats come
 * straight from the UnitConstant, while per-level stats index their arrays by UnitCommon.Level.
 * UnitCommon must therefore be set before any getter is read.
 */
using Common.Constants;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.Combat.Units
{
    using CommonData.EntityCommons;

    public class UnitProperties : MonoBehaviour
    {
        #region Properties

        public UnitCommon UnitCommon { get; set; }

        /// <summary>
        /// Looked up again on every access; nothing is cached, so a changed UnitCommon takes effect
        /// at once.
        /// </summary>
        public UnitConstant UnitConstant { get { return Conf.Instance.GetUnitConstant(UnitCommon.Type); } }

        public float AoeRadius { get { return UnitConstant.AoeRadius; } }

        /// <summary>
        /// Returns the whole array rather than one entry for the current level.
        /// </summary>
        public float[] ChainChance { get { return UnitConstant.ChainChancePercentage; } }

        public float[] ChainDamageMultiplier { get { return UnitConstant.ChainDamageMultiplier; } }

        public float ChainRange { get { return UnitConstant.ChainRange[(int)UnitCommon.Level]; } }

        /// <summary>
        /// Example: Level 2 reads Damage[2]; a level past the array's end throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int Damage { get { return UnitConstant.Damage[(int)UnitCommon.Level]; } }

        public float FollowingRocketDelaySeconds { get { return UnitConstant.FollowingRocketDelaySeconds; } }

        public int Health { get { return UnitConstant.Health[(int)UnitCommon.Level]; } }

        public int HitChancePercentage { get { return UnitConstant.HitChancePercentage[(int)UnitCommon.Level]; } }

        public float Range { get { return UnitConstant.Range[(int)UnitCommon.Level]; } }

        public float ProjectileVelocity { get { return UnitConstant.ProjectileVelocity; } }

        public float StealthGainFromBuilding { get { return UnitConstant.StealthGainFromBuilding; } }

        public float StealthMax { get { return UnitConstant.StealthMax[(int)UnitCommon.Level]; } }

        public float StealthRegenerationPerSecond { get { return UnitConstant.StealthRegenerationPerSecond; } }

        public float TimeInStealthSeconds { get { return UnitConstant.TimeInStealthSeconds; } }
        
        public float TargetAreaRadius { get { return UnitConstant.TargetAreaRadius; } }
        
        public UnitType UnitType { get { return (UnitType)UnitCommon.Type; } }
        
        #endregion
    }
}
