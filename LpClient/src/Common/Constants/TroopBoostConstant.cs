/*
 * Troop boost given as two int arrays, percentages cut from training time and health values; a
 * value of 25 turns 40 minutes of training into 30.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class TroopBoostConstant : ConfigBase
    {
        public TroopBoostConstant()
        { }

        [XmlComment(Value = "Defines how many percentages are reduced from the total troop training time.")]
        public int[] TrainingTime { get; set; }
        public int[] Health { get; set; }
    }
}
