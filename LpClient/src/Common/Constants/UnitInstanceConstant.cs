/*
 * Configuration pairing a unit type with a level.
 */
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class UnitInstanceConstant : ConfigBase
    {
        public UnitInstanceConstant() { }

        public UnitType Type { get; set; }

        public int Level { get; set; }
    }
}
