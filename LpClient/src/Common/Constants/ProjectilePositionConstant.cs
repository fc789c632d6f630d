/*
 * Configuration of projectile offsets as separate X and Y floats for eight compass directions.
 * UnitConstant holds one such set for primary projectiles and one for secondary projectiles.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ProjectilePositionConstant : ConfigBase
    {
        public ProjectilePositionConstant() { }

        /// <summary>
        /// Each direction is split into two independent float properties, one per axis, so a
        /// direction needs both of its members set to give a full offset.
        /// </summary>
        public float EastX { get; set; }
        public float EastY { get; set; }

        public float NorthEastX { get; set; }
        public float NorthEastY { get; set; }

        public float NorthX { get; set; }
        public float NorthY { get; set; }

        public float NortWestX { get; set; }
        public float NortWestY { get; set; }

        public float WestX { get; set; }
        public float WestY { get; set; }

        public float SouthWestX { get; set; }
        public float SouthWestY { get; set; }

        public float SouthX { get; set; }
        public float SouthY { get; set; }

        public float SouthEastX { get; set; }
        public float SouthEastY { get; set; }
    }
}
