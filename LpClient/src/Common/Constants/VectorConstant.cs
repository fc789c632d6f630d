/*
 * Configuration form of a two-dimensional point, as plain X and Y floats.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class VectorConstant : ConfigBase
    {
        public VectorConstant() {}

        public float X { get; set; }

        public float Y { get; set; }
    }
}
