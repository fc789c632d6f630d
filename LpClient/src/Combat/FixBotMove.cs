/*
 * Drives a healer bot's movement around its heal target, taking its targets from FixBotShoot. On
 * deployment it asks FixBotShoot for a target and, whenever a later search finds one out of range,
 * paths toward it. After each path point it re-checks the target: it stops and heals once within
 * UnitModel.Range, or re-paths when the current path would end out of range. A manual waypoint
 * suspends this until the waypoint is reached, then the squad is told and a new search runs.
 * Reaching a waypoint while retreating removes the unit from the grid and destroys its view.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class FixBotMove : UnitMove
    {
        private readonly FixBotShoot _fixBotShoot;
        /// <summary>
        /// Set by a manual waypoint and cleared on reaching it; while true, OnAfterPathPoint leaves
        /// the path alone.
        /// </summary>
        private bool      _currentlyOnManualWaypoint;

        public FixBotMove(Units.IUnitView view, 
                          UnitShoot fixBotShoot, 
                          SquadManager squadManager, 
                          UnitModel unitModel, 
                          UnitData unitData,
                          GridManager gridManager, 
                          MineManager mineManager, 
                          IRandomGenerator randomGenerator, 
                          CombatBuildingManager combatBuildingManager) : 
                              base(view, fixBotShoot, squadManager, unitModel, unitData, gridManager, mineManager, randomGenerator, combatBuildingManager)
        {
            // The cast requires the shoot component passed in to be a FixBotShoot.
            _fixBotShoot = (FixBotShoot)fixBotShoot;
        }

        /// <summary>
        /// Left empty, so this unit adds no behaviour for ActivityCheck; its targeting comes from
        /// FixBotShoot.
        /// </summary>
        protected override void ActivityCheck(FInt deltaTime) { }

        public override void OnDeployed()
        {
            _fixBotShoot.FindNewTarget();
            // Only searches run after this subscription can send the bot walking toward an
            // out-of-range target.
            _fixBotShoot.OnTargetNotInRange += SetNewDestinationToTarget;
        }

        private void SetNewDestinationToTarget()
        {
            SetNewDestination(UnitShoot.Target.Position, false);
        }
        
        public override void SetNewWaypoint(FVector position)
        {
            base.SetNewWaypoint(position);
            // Clearing the heal target means no healing happens toward it while the bot follows
            // the player's waypoint.
            _fixBotShoot.StopHeal();
            _currentlyOnManualWaypoint = true;
        }

        protected override void HandleWaypointReached()
        {
            if (IsRetreating)
            {
                GridManager.RemoveUnit(UnitModel.UnitCommon.Id);
                View.DestroyUnit();
                FireOnWaypointReached();
            }
            else
            {
                // A path that was not complete makes the shooter wait FixBotNewTargetDelay before
                // it searches again.
                if (!HasFullPath)
                {
                    _fixBotShoot.WaitForNewTarget();
                }

                if (_currentlyOnManualWaypoint)
                {
                    SquadManager.HandleWaypointReached(UnitModel.UnitCommon.Id);
                    _currentlyOnManualWaypoint = false;
                    _fixBotShoot.FindNewTarget();
                }
            }
        }

        protected override void OnAfterPathPoint()
        {
            if (IsRetreating || _currentlyOnManualWaypoint)
            {
                return;
            }

            var target = _fixBotShoot.Target;

            if (target == null)
            {
                _fixBotShoot.FindNewTarget();
                target = _fixBotShoot.Target;
            }

            if (target != null)
            {
                // Example with Range 3: a target 2 away clears the path and heals; a target 6 away
                // re-paths when the path ends 4 from it or there is no path, and keeps the path
                // when it ends 2 from it.
                if (CheckTargetOnRange(target.Position))
                {
                    CurrentPath = null;
                    _fixBotShoot.StartShoot();
                }
                else if (!CheckIfPathEndOnRangeToHeal(target.Position) || CurrentPath == null)
                {
                    SetNewDestinationToTarget();
                }
            }
        }

        private bool CheckTargetOnRange(FVector targetPos)
        {
            // The range check is inclusive, so a target exactly at Range counts as reachable.
            var targetRangeToSearch = UnitModel.Range;
            var distance = FVector.Distance(UnitData.Position, targetPos);

            if (distance <= targetRangeToSearch)
            {
                return true;
            }

            return false;
        }

        private bool CheckIfPathEndOnRangeToHeal(FVector targetPos)
        {
            // Returns false with no path, which together with the caller's null check forces a new
            // path.
            if (CurrentPath == null)
            {
                return false;
            }

            var targetRangeToSearch = UnitModel.Range;
            var distance = FVector.Distance(CurrentPath[CurrentPath.Length - 1], targetPos);
            
            if (distance <= targetRangeToSearch)
            {
                return true;
            }

            return false;
        }
    }
}
