/*
 * Pairs a building level with an array of VectorConstant direction positions.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class BuildingProjectilePositionConstant : ConfigBase
    {
        public BuildingProjectilePositionConstant()
        { }

        public int Level { get; set; }

        public VectorConstant[] DirectionPositions { get; set; }

    }
}
