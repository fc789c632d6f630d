using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using Common.Enum;
using CommonData.TypeEnums.DailyTasks;

namespace Common.Constants
{
    /// <summary>
    /// DailyTasksConstant - configuration for tasks.
    /// </summary>
    public class DailyTasksConstant : ConfigBase
    {
        public DailyTasksConstant()
        {
        }

        /// <summary>
        /// XmlComment text is emitted into the generated XML so designers see it next to the value.
        /// </summary>
        [XmlComment(Value = "Floating point multplier that score from the first three tasks is multiplied with. If multiple tasks are completed simultaneously, the one with the highest reward is multiplied.")]
        public float FirstThreeTasksScoreMultiplier { get; set; }

        /// <summary>
        /// Configuration for the tasks.
        /// </summary>
        public DailyTaskConstant[] DailyTasks { get; set; }

        /// <summary>
        /// Configuration for tutorial tasks
        /// </summary>
        public DailyTaskConstant[] TutorialDailyTasks { get; set; }
    }
}
