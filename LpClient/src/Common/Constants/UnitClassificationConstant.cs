/*
 * Configuration holding two float arrays, move speed marks and range marks.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class UnitClassificationConstant : ConfigBase
    {
        public UnitClassificationConstant() {}

        public float[] MoveSpeedMarks { get; set; }

        public float[] RangeMarks { get; set; }
    }
}
