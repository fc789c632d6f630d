/*
 * A ColorSet value with its gem cost and the masks it is made of, each one a ColorMaskConstant.
 */
using Common.Constants;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ColorSetConstant : ConfigBase
    {
        public ColorSetConstant()
        {
        }

        public ColorSet Type { get; set; }
        public ColorMaskConstant[] Masks { get; set; }
        public int GemCost { get; set; }
    }
}
