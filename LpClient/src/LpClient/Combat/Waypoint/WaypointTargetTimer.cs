/*
 * Waypoint variant of TargetTimer that skips the base Start and, after the base Initialize,
 * replaces the active time with the waypoint setting.
 */
namespace LpClient.Combat.Waypoint
{
    public class WaypointTargetTimer : TargetTimer
    {
        protected override void Start()
        {
            // Empty - prevent active time an start value initialization
        }

        public override void Initialize(global::Combat.TargetContainer targetContainer)
        {
            base.Initialize(targetContainer);
            // Set after base.Initialize so this value overrides whatever the base assigned.
            _activeTime = global::Combat.CombatSettings.WaypointActiveTimeSeconds;
        }
    }
}
