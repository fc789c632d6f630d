using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using Common.Enum;
using CommonData.TypeEnums.DailyTasks;

namespace Common.Constants
{
    /// <summary>
    /// Task constant.
    /// </summary>
    public class TaskConstant : ConfigBase
    {
        /// <summary>
        /// Per-day task entry used by TasksForTheDayConstant; Reward is the score granted once
        /// CompletionsNeeded is reached.
        /// </summary>
        public TaskConstant()
        {
        }

        /// <summary>
        /// The type of the task.
        /// </summary>
        public DailyTaskType DailyTaskType { get; set; }

        /// <summary>
        /// Score for completing the task as many as needed.
        /// </summary>
        [XmlComment(Value = "Score for completing the task as many as needed.")]
        public int Reward { get; set; }

        /// <summary>
        /// The amount of completions needed.
        /// </summary>
        [XmlComment(Value = "How many times the task needs to be completed.")]
        public int CompletionsNeeded { get; set; }

        /// <summary>
        /// The X value 
        /// </summary>
        [XmlComment(Value = "Some daily task types have 'X' in them. The X is defined with this.")]
        public int X { get; set; }
        /// <summary>
        /// Player-facing text for the task.
        /// </summary>
        public string ShortText { get; set; }
        public string LongDescription { get; set; }
    }
}
