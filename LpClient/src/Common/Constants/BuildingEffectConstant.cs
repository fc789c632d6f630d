/*
 * Minimum and maximum intervals for two building idle effects, buoyancy and rotation; nothing here
 * checks the order within each pair.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class BuildingEffectConstant : ConfigBase
    {
        public BuildingEffectConstant()
        {
        }

		public float MinBuoyancyInterval { get; set; }
        public float MaxBuoyancyInterval { get; set; }
        public float MinRotatingInterval { get; set; }
        public float MaxRotatingInterval { get; set; }
    }
}
