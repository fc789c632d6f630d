using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// Daily task chest constant.
    /// </summary>
    public class DailyTaskChestConstant : ConfigBase
    {
        /// <summary>
        /// Tasks-for-the-day chest; a chest is earned once accumulated score reaches ScoreNeeded.
        /// </summary>
        public DailyTaskChestConstant()
        {
        }

        /// <summary>
        /// ChestType of the chest.
        /// </summary>
        public ChestType ChestType { get; set; }

        /// <summary>
        /// The score needed to receive the chest.
        /// </summary>
        [XmlComment(Value = "Score is received from daily tasks and player vs player combats.")]
        public int ScoreNeeded { get; set; }
    }
}
