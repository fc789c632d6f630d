/*
 * Configuration that wraps an array of per-building projectile position entries.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ProjectilePositionsConstant : ConfigBase
    {
        public ProjectilePositionsConstant() { }

        public BuildingProjectilePositionConstant[] Positions { get; set; }
    }
}
