using System.Linq;
using Common.Constants;
using Common.MathUtils.FixedPointMath;

namespace Assets.UnityPackages.Common
{
    /// <summary>
    /// Turns configured projectile spawn offsets into fixed-point vectors indexed by facing. A
    /// missing configuration gives an empty array, so shots start from the shooter's position.
    /// </summary>
    public static class ProjectilePositionConverter
    {
        /// <summary>
        /// Unit offsets by 8-direction facing. FacingSolver.GetFacing8Direction gives facing 1 to
        /// east and counts counterclockwise in 45 degree steps, so facing 0 is south-east.
        /// </summary>
        public static FVector[] Convert(ProjectilePositionConstant constant)
        {
            if (constant == null)
            {
                return new FVector[0];
            }

            return new[]
            {
                new FVector(constant.SouthEastX, constant.SouthEastY),
                new FVector(constant.EastX, constant.EastY),
                new FVector(constant.NorthEastX, constant.NorthEastY),
                new FVector(constant.NorthX, constant.NorthY),
                new FVector(constant.NortWestX, constant.NortWestY),
                new FVector(constant.WestX, constant.WestY),
                new FVector(constant.SouthWestX, constant.SouthWestY),
                new FVector(constant.SouthX, constant.SouthY)
            };
        }

        /// <summary>
        /// Building offsets of the given level, one for each firing direction in configured order.
        /// </summary>
        public static FVector[] Convert(ProjectilePositionsConstant constant, int level)
        {
            if (constant == null || constant.Positions == null)
            {
                return new FVector[0];
            }

            var levelPositions = constant.Positions.FirstOrDefault(p => p != null && p.Level == level);
            if (levelPositions == null || levelPositions.DirectionPositions == null)
            {
                return new FVector[0];
            }

            return levelPositions.DirectionPositions.Select(p => new FVector(p.X, p.Y)).ToArray();
        }
    }
}
