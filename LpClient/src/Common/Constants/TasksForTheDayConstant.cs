using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using Common.Enum;
using CommonData.TypeEnums.DailyTasks;

namespace Common.Constants
{
    /// <summary>
    /// Tasks for the day.
    /// </summary>
    public class TasksForTheDayConstant : ConfigBase
    {
        /// <summary>
        /// Groups the tasks and score chests that apply to one day, numbered from 1.
        /// </summary>
        public TasksForTheDayConstant()
        {
        }

        /// <summary>
        /// The number of the day. 1 is first day.
        /// </summary>
        public int DayNumber { get; set; }

        /// <summary>
        /// Configuration for the tasks.
        /// </summary>
        public TaskConstant[] Tasks { get; set; }

        /// <summary>
        /// Configuration for the chests.
        /// </summary>
        public DailyTaskChestConstant[] Chests { get; set; }
    }
}
