using System;
using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using Common.Enum;
using CommonData.TypeEnums.DailyTasks;

namespace Common.Constants
{

    /// <summary>
    /// Daily task constant.
    /// </summary>
    public class DailyTaskConstant : ConfigBase
    {
        /// <summary>
        /// One configurable daily task; the activation dates, alliance roles and planet level
        /// ranges below decide who gets it and when.
        /// </summary>
        public DailyTaskConstant()
        {
        }

        /// <summary>
        /// The type of the daily task.
        /// </summary>
        public DailyTaskType DailyTaskType { get; set; }

        /// <summary>
        /// Reward category for the task
        /// </summary>
        [XmlComment(Value = "Reward category for the task")]
        public DailyTaskRewardCategory RewardCategory { get; set; }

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
        /// When does this task get active from.
        /// </summary>
        public DateTime TaskActivationDate { get; set; }

        /// <summary>
        /// When does this task get inactive.
        /// </summary>
        public DateTime TaskDeactivationDate { get; set; }

        /// <summary>
        /// Which ranks can accept this tasks
        /// </summary>
        public AllianceRoleType[] AcceptedAllianceRoles { get; set; }

        /// <summary>
        /// Level ranges from which the player's primary planet's level may be in
        /// </summary>
        public DailyTaskPlanetLevelRange[] AcceptedPlanetLevelRanges { get; set; }
    }
}
