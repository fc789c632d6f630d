/*
 * One color mask given as red, green, blue and alpha floats plus a strength float; this type
 * places no limits on their ranges.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ColorMaskConstant : ConfigBase
    {
        public ColorMaskConstant()
        {
        }

        public float Red { get; set; }
        public float Green { get; set; }
        public float Blue { get; set; }
        public float Alpha { get; set; }
        public float Strength { get; set; }
    }
}
