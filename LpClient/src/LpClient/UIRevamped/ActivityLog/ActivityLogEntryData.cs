using System;
using CommonData;
using CommonData.EntityCommons;

namespace LpClient.UIRevamped.ActivityLog
{
    /// <summary>
    /// One line of the activity log as the controller builds it and the list entries show it.
    /// The displayer fills the button callbacks before the entry is shown.
    /// </summary>
    public abstract class ActivityLogEntryData
    {
        public abstract PlayerActivityType PlayerActivityType { get; }

        public DateTime Timestamp;
        public string Text;
        public ActivityLogColor Color;
        public string ActionButtonText;
        public bool IsActionButtonEnabled;
        public bool IsActionButtonVisible;
        public bool IsShowMoreButtonActive;

        /// <summary>
        /// Gives the "time ago" text, worked out anew on each call.
        /// </summary>
        public Func<string> ProcessTime;

        public Action OnActionButtonPressed;
        public Action OnDisabledActionButtonPressed;
        public Action OnShowMoreButtonPressed;
    }

    public class PlayerActivityAttackEntryData : ActivityLogEntryData
    {
        public override PlayerActivityType PlayerActivityType
        {
            get { return PlayerActivityType.Attack; }
        }

        public AttackCommon Attack;
        public int AttackerLevel;
        public bool IsReplayButtonVisible;
    }

    public class PlayerActivityAllianceInviteEntryData : ActivityLogEntryData
    {
        public override PlayerActivityType PlayerActivityType
        {
            get { return PlayerActivityType.Alliance; }
        }

        public PlayerAllianceInvite AllianceInvite;
    }
}
