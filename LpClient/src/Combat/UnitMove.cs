/*
 * Moves a unit along grid paths and decides what it does at each path end. Each OnUpdate first
 * resolves any pending, randomly delayed path request, then steps the unit towards the next point
 * of CurrentPath, then runs a 3-second stall check. Paths come from a PathFinder, either to a
 * position (waypoint, retreat) or to the current shooting target. Full, partial, empty and failed
 * results lead to moving, shooting or another delayed retry. At intermediate points the unit
 * reserves its next grid cell; at the end, control passes to shooting, the squad manager or an
 * automatic target search. _isGettingNewPath and _isGettingNewPathToTarget record which kind of
 * request is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Exceptions;
using Combat.Units;
using CommonData.TypeEnums;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using UnityEngine;

namespace Combat
{
    public class UnitMove
    {
        public UnitMove(Combat.Units.IUnitView view, UnitShoot unitShoot, SquadManager squadManager, UnitModel unitModel, UnitData unitData, 
            GridManager gridManager, MineManager mineManager, IRandomGenerator randomGenerator, CombatBuildingManager combatBuildingManager)
        {
            GridManager = gridManager;
            UnitModel = unitModel;
            SquadManager = squadManager;
            // The path finder gets the same shoot component, so target paths always aim at
            // whatever UnitShoot currently holds.
            _pathFinder = new PathFinder(GridManager, unitShoot, UnitModel);
            UnitData = unitData;
            UnitShoot = unitShoot;
            View = view;
            _mineManager = mineManager;
            _randomGenerator = randomGenerator;
            _combatBuildingManager = combatBuildingManager;

            _activityCheckTime = 0;
            _isAttackOver = false;
        }
        
        /// <summary>
        /// Null means the unit stands still. The unit is at or past index _currentPathIndex, and
        /// index _currentPathIndex + 1 is the point it is heading to.
        /// </summary>
        public FVector[] CurrentPath { get; protected set; }
        public FInt Speed { get; set; }
        
        public event Action OnPathPointReached = () => { };
        public event Action OnWaypointReached = () => { };
        /// <summary>
        /// Raised with a target that should be taken on, either one out of range or the closest
        /// building; the owning Unit subscribes its SetTarget here.
        /// </summary>
        public event Action<ShootTarget> OnNotOnRange = a => { };

        protected bool IsRetreating;
        protected SquadManager SquadManager;
        protected UnitModel UnitModel;
        protected UnitData UnitData;
        protected UnitShoot UnitShoot;
        protected readonly GridManager GridManager;
        protected readonly IUnitView View;
        /// <summary>
        /// Chooses the branch in HandleWaypointReached. It is set by a full target path or by the
        /// first waypoint after deploy, and cleared by a partial target path.
        /// </summary>
        protected bool HasFullPath;

        private readonly MineManager _mineManager;
        private readonly PathFinder _pathFinder;
        private readonly CombatBuildingManager _combatBuildingManager;
        private readonly IRandomGenerator _randomGenerator;
        private int _currentPathIndex;
        private FVector _destinationPosition;
        private bool _isGettingNewPath;
        private FInt _timeWaitedForNewPath;
        /// <summary>
        /// Random wait before a pending request runs; it is re-rolled on each StartGettingNewPath.
        /// </summary>
        private FInt _newPathDelay;
        private FVector _prevPos;
        private FInt _activityCheckTime;
        private bool _isAttackOver;
        private bool _isGettingNewPathToTarget;
        
        /// <summary>
        /// The order matters. A pending request is resolved before movement, and UpdateMovement
        /// returns early while a request is still pending, so the unit waits in place during the
        /// delay.
        /// </summary>
        public void OnUpdate(FInt deltaTime)
        {
            UpdateGetNewPathWithDelay(deltaTime);
            UpdateMovement(deltaTime);
            ActivityCheck(deltaTime);
        }

        /// <summary>
        /// Time accumulates until it reaches 3; the position is then compared with the one saved at
        /// the previous check. For example, with deltaTime 0.5 the check runs on every sixth
        /// update. A unit that has not moved and is not shooting repaths to its target first, then
        /// to the squad waypoint, and otherwise looks for the closest building. All of this is
        /// skipped once Stop(true) has marked the attack over.
        /// </summary>
        protected virtual void ActivityCheck(FInt deltaTime)
        {
            _activityCheckTime += deltaTime;
            if (_activityCheckTime >= 3 && !_isAttackOver)
            {
                if (_prevPos == UnitData.Position && UnitShoot.IsShooting == false)
                {
                    CombatLog.Warning("Unit Stopped for 3s!");

                    if (UnitShoot.Target != null)
                    {
                        CombatLog.Debug("Heading to manual target!");
                        StartGettingNewPath();
                        _isGettingNewPathToTarget = true;
                    }
                    else if (SquadManager.SquadControl.CurrentWaypointDestination != null)
                    {
                        CombatLog.Debug("Heading to waypoint!");
                        _destinationPosition = SquadManager.SquadControl.CurrentWaypointDestination.Value;
                        StartGettingNewPath();
                        _isGettingNewPathToTarget = false;
                    }
                    else
                    {
                        CombatLog.Debug("Heading to automatic target!");                     
                        FindAndSetAutomaticTarget();
                    }
                }

                // The snapshot is taken at every check, whether or not a stall was found.
                _prevPos = UnitData.Position;
                _activityCheckTime = 0;
            }
        }

        /// <summary>
        /// Stop(true) also switches off the stall check until a later Stop(false).
        /// </summary>
        public void Stop(bool attackEnds)
        {
            CurrentPath = null;
            _isGettingNewPath = false;
            _isAttackOver = attackEnds;
        }

        private void UpdateGetNewPathWithDelay(FInt deltaTime)
        {
            if (_isGettingNewPath == false)
            {
                return;
            }

            _timeWaitedForNewPath += deltaTime;

            // A target request runs only once: its flags are cleared before GetNewPathToTarget,
            // which may re-arm them itself. A position request stays pending while
            // SetNewDestination fails; its timer is reset, and the failure path has already
            // re-rolled the delay.
            if (_timeWaitedForNewPath >= _newPathDelay)
            {
                if (_isGettingNewPathToTarget)
                {
                    _timeWaitedForNewPath = 0;
                    _isGettingNewPath = false;
                    _isGettingNewPathToTarget = false;
                    GetNewPathToTarget();
                    return;
                }
                else
                {
                    // SetNewDestination doesn't take into considearation the length of the shortest full path
                    // This time it's allowed to be a short path, because we want to be sure that it will be set anyway
                    bool found = SetNewDestination(_destinationPosition, true);

                    if (!found)
                    {
                        _timeWaitedForNewPath = 0;
                        return;
                    }
                }                

                _timeWaitedForNewPath = 0;
                _isGettingNewPath = false;
                _isGettingNewPathToTarget = false;
            }
        }

        private void UpdateMovement(FInt deltaTime)
        {
            if (CurrentPath == null)
            {
                return;
            }

            if (CurrentPath.Length < 1)
            {
                return;
            }

            // While shooting, or while a new path is pending, the unit keeps its place and its
            // index.
            if (UnitShoot.IsShooting == true || _isGettingNewPath)
            {
                return;
            }

            FVector pathPoint;
            try
            {
                pathPoint = CurrentPath[_currentPathIndex + 1];
            }
            catch (IndexOutOfRangeException)
            {
                // Running past the array end is treated like reaching the final point: the path is
                // dropped and the waypoint handling runs.
                CombatLog.Warning(String.Format("IndexOutOfRangeException! _currentPathIndex: {0}, CurrentPath.length: {1}", _currentPathIndex, CurrentPath.Length));
                CurrentPath = null;
                HandleWaypointReached();
                return;
            }

            UnitData.Position = FVector.MoveTowards(UnitData.Position, pathPoint, deltaTime * Speed);
            
            // The unit is snapped to the point so the next leg starts exactly there. For example,
            // Speed 2 and deltaTime 0.1 give steps of 0.2 until the point is within
            // DistanceFromWaypoint.
            if (FVector.Distance(UnitData.Position, pathPoint) <= CombatSettings.DistanceFromWaypoint)
            {
                _currentPathIndex++;
                UnitData.Position = pathPoint;

                // isGettingNewPath added because this method is also called when the new path is being calculated
                if (_currentPathIndex >= CurrentPath.Length - 1 && _isGettingNewPath == false)
                {
                    CurrentPath = null;
                    HandleWaypointReached();
                }
                else
                {
                    HandlePathPointReached();
                }
            }
        }

        /// <summary>
        /// If the unit has no full path and is not retreating, it shoots a target in range,
        /// re-requests a path to a target out of range, or asks the squad for a new target when it
        /// has none. With a full path, it shoots or raises OnNotOnRange, notifies the squad, and
        /// searches for an automatic target if it still has none and no request is pending. When
        /// retreating, it only raises the event. OnWaypointReached fires in every case.
        /// </summary>
        protected virtual void HandleWaypointReached()
        {
            if (HasFullPath == false && IsRetreating == false)
            {
                if (UnitShoot.Target != null)
                {
                    if (UnitShoot.CheckIfTargetOnRange(UnitData.Position))
                    {
                        UnitShoot.StartShoot();
                    }
                    else
                    {
                        StartGettingNewPath();
                        _isGettingNewPathToTarget = true;
                    }
                }
                else
                {
                    RequestNewTarget();
                }
            }
            else if (IsRetreating == false)
            {
                // here because it's not ok - when starting the shooting on move, and shooting on the target which is dead
                if (UnitShoot.Target != null)
                {
                    if (UnitShoot.CheckIfTargetOnRange(UnitData.Position))
                    {
                        UnitShoot.StartShoot();
                    }
                    else
                    {
                        OnNotOnRange(UnitShoot.Target);
                    }
                }

                SquadManager.HandleWaypointReached(UnitModel.UnitCommon.Id);

                if (UnitShoot.Target == null && !_isGettingNewPath)
                {
                    FindAndSetAutomaticTarget();
                }
            }

            FireOnWaypointReached();
        }
        
        protected void FireOnWaypointReached()
        {
            OnWaypointReached?.Invoke();
        }

        /// <summary>
        /// The next cell is reserved only if it is walkable for this unit. Otherwise the path is
        /// dropped and a delayed request is made to the same final point. The direction is updated
        /// afterwards, and the subscriber to OnPathPointReached may start shooting and stop the
        /// path.
        /// </summary>
        protected void HandlePathPointReached()
        {
            FVector destinationPoint = CurrentPath[CurrentPath.Length - 1];
            FVector nextPoint;
            if ((_currentPathIndex + 1) >= CurrentPath.Length)
            {
                nextPoint = destinationPoint;
            }
            else
            {
                nextPoint = CurrentPath[_currentPathIndex + 1];
            }

            _mineManager.CheckForMines(UnitData.Position);
            
            Guid unitId = UnitModel.UnitCommon.Id;
            if (GridManager.CheckIfWalkableForUnit(unitId, nextPoint))
            {
                GridManager.AddToUnitsOccupiedPositions(unitId, nextPoint);
            }
            else
            {
                CurrentPath = null;
                GetNewPathWithDelay(destinationPoint);
            }
            
            UpdateCurrentDirection();
            OnPathPointReached();
            OnAfterPathPoint();
        }

        /// <summary>
        /// Empty hook that derived movers can override to act after each intermediate path point.
        /// </summary>
        protected virtual void OnAfterPathPoint()
        {

        }

        /// <summary>
        /// The request mode is left untouched, so this retries whichever kind of request was
        /// already selected.
        /// </summary>
        protected void GetNewPathWithDelay(FVector destination)
        {
            StartGettingNewPath();
            _destinationPosition = destination;
        }

        // this target will be assigned to this unit, so it can now go on a new path to a new target
        public void RequestNewTarget()
        {
            SquadManager.RequestNewTarget();
        }

        // on wait check, because it can be interrupted and called every 3 seconds again
        public void SetRetreatPosition(FVector destinationPosition)
        {
            IsRetreating = true;
            _isGettingNewPathToTarget = false;
            _destinationPosition = destinationPosition;
            SetNewDestination(destinationPosition, false);
        }

        // the call from the outside
        public virtual void OnDeployed()
        {
        }

        /// <summary>
        /// Makes the next waypoint arrival take the squad branch of HandleWaypointReached.
        /// </summary>
        public void OnWaypointAfterDeploy()
        {
            HasFullPath = true;
        }
        
        // this is called when there is either a received cmd over network or a player touch in the combat with the current unit
        // either way, the new position is set and "blinking animation" for logical feedback + current direction update are called
        public virtual void SetNewWaypoint(FVector position)
        {
            // reset it all because this can be an interrupt for anything
            _newPathDelay = 0;
            _timeWaitedForNewPath = 0;
            _isGettingNewPathToTarget = false;

            _isGettingNewPath = true;

            _destinationPosition = position;

            View.StartBlink();
            UpdateCurrentDirection();
        }

        /// <summary>
        /// Returns true when a full or partial path was set. It returns false when the path was
        /// empty or no position was available; in both cases a delayed retry is already armed.
        /// </summary>
        protected bool SetNewDestination(FVector destinationPosition, bool allowShortPath)
        {
            _destinationPosition = destinationPosition;
            
            try
            {
                FVector[] newPath = _pathFinder.GetPathToPosition(UnitData.Position, destinationPosition, allowShortPath);

                if (newPath.Length == 0)
                {
                    GetNewPathWithDelay(destinationPosition);
                    return false;
                }
                else
                {
                    SetAsCurrentPath(newPath);
                }
            }
            catch (NoFullPathFoundException ex)
            {
                CombatLog.Warning("NoFullPathFoundException2: " + ex);
                // A partial path is used as is, so this method still returns true.
                SetAsCurrentPath(ex.PartialPath);
            }
            catch (NoPositionAvailableException)
            {
                CombatLog.Warning("NoPositionAvailableException2");
                StartGettingNewPath();
                return false;
            }

            return true;
        }

        public void SetNewDestinationTarget()
        {
            // Zero delay and target mode, so GetNewPathToTarget runs on the next OnUpdate.
            _newPathDelay = 0;
            _timeWaitedForNewPath = 0;
            _isGettingNewPathToTarget = true;
            _isGettingNewPath = true;
            
            UpdateCurrentDirection(); // this is called, because otherwise this/next unit's CurrentDirectio is being resetted
        }

        /// <summary>
        /// The closest building goes out through OnNotOnRange, so the owner's SetTarget assigns it
        /// and requests a path to it.
        /// </summary>
        public void FindAndSetAutomaticTarget()
        {
            FVector sourcePosition = UnitData.Position;
            UnitShootTarget target = _combatBuildingManager.GetClosestTarget(sourcePosition);

            if (target != null)
            {
                OnNotOnRange(target);
            }
            else
            {
                CombatLog.Error("Could not find closest building");
            }            
        }

        private void GetNewPathToTarget()
        {
            try
            {
                FVector[] newPath = _pathFinder.GetPathToShootingTarget(UnitData.Position);

                // A repeating pattern of path ends leads to a delayed retry instead of walking the
                // same loop again.
                if (CheckForSamePath(newPath))
                {
                    CombatLog.Warning("Same path found!");
                    StartGettingNewPath();
                    _isGettingNewPathToTarget = true;
                    return;
                }

                HasFullPath = true;

                SetAsCurrentPath(newPath);
            }
            catch (NoFullPathFoundException ex)
            {
                CombatLog.Warning("NoFullPathFoundException: " + ex);

                if (CheckForSamePath(ex.PartialPath))
                {
                    CombatLog.Warning("Same partial path found!");
                }

                // A partial path of two or more points can be walked. A single point means there
                // is nowhere to move, so a new target request is delayed instead.
                if (ex.PartialPath.Length > 1)
                {
                    HasFullPath = false;

                    SetAsCurrentPath(ex.PartialPath);
                }
                else
                {
                    // this should not be changed, because the unit should not have waited - it should get a new best target, which
                    // may have a new full path
                    StartGettingNewPath();
                    _isGettingNewPathToTarget = true;
                }
            }
            catch (NoPositionAvailableException)
            {
                CombatLog.Warning("NoPositionAvailableException!");
                StartGettingNewPath();
                _isGettingNewPathToTarget = true;
            }
            catch (NoTargetFoundException)
            {
                CombatLog.Warning("NoTargetFoundException!");
                StartGettingNewPath();
                // Switches to position mode, so the retry heads for the stored
                // _destinationPosition.
                _isGettingNewPathToTarget = false;
            }
        }

        /// <summary>
        /// Sliding window of the last three path end points, used only by CheckForSamePath.
        /// </summary>
        private readonly List<FVector> _previousePathEnds = new List<FVector>();
        /// <summary>
        /// The first three ends only fill the window. After that, the result is true when end 0
        /// equals end 2, end 1 equals the new end, and the stored ends are not all equal. For
        /// example, stored P,Q,P with new end Q gives true. The window then slides to Q,P,Q.
        /// </summary>
        private bool CheckForSamePath(FVector[] newPath)
        {
            if (newPath == null || newPath.Length < 1)
            {
                return false;
            }

            if (_previousePathEnds.Count < 3)
            {
                _previousePathEnds.Add(newPath[newPath.Length - 1]);
                return false;
            }

            bool positive = false;

            try
            {
                if (_previousePathEnds[0] == _previousePathEnds[2] &&
                    _previousePathEnds[1] == newPath[newPath.Length - 1] &&
                    _previousePathEnds.Any(o => o != _previousePathEnds[0]))
                {
                    positive = true;
                }

                _previousePathEnds.RemoveAt(0);
                _previousePathEnds.Add(newPath[newPath.Length - 1]);
            }
            catch (Exception)
            {
                CombatLog.Error("Exception in CheckForSamePath!");
            }

            return positive;
        }

        private void StartGettingNewPath()
        {
            // The delay is CombatSettings.NewPathDelay scaled by a random factor, so each retry
            // waits a different time.
            _newPathDelay = _randomGenerator.GetNextDouble() * CombatSettings.NewPathDelay;
            _isGettingNewPath = true;
        }

        private void SetAsCurrentPath(FVector[] newPath)
        {
            ResetPath(newPath);

            // A one-point path means the unit is already at its end: it shoots if in range, or
            // else re-requests a target path.
            if (newPath.Length == 1)
            {
                    if (UnitShoot.CheckIfTargetOnRange(UnitData.Position))
                    {
                        UnitShoot.StartShoot();
                        CurrentPath = null;
                        return;
                    }
                    else
                    {
                        StartGettingNewPath();
                        _isGettingNewPathToTarget = true;
                        return;
                    }
            }

            if (newPath.Length > 1)
            {
                // Index 0 is the current spot, so the first cell to reserve is index 1.
                GridManager.AddToUnitsOccupiedPositions(UnitModel.UnitCommon.Id, newPath[1]);
            }
        }

        private void ResetPath(FVector[] newPath)
        {
            _currentPathIndex = 0;

            CurrentPath = newPath;
            UpdateCurrentDirection();
        }

        private void UpdateCurrentDirection()
        {
            if(CurrentPath == null || CurrentPath.Length == 0)
            {
                // With no path, the unit faces the origin; for example, position (3,4) gives
                // direction (-0.6,-0.8).
                UnitData.CurrentDirection = (UnitData.Position * -1).Normalize();
            }
            else if(CurrentPath.Length > 0)
            {
                int i;
                if(CurrentPath.Length == 1)
                {
                    i = 0;
                }
                else
                {
                    // using CurrentPath.Length-1 instead of _currentPathIndex + 1 to fix the issue: index out of range, first, we were afraid of negative index, will check it out if needed
                    i = Mathf.Min(_currentPathIndex + 1, CurrentPath.Length - 1);
                }
                FVector pathPoint = CurrentPath[i];
                FVector targetDirection = (pathPoint - UnitData.Position).Normalize();

                UnitData.CurrentDirection = targetDirection;
            }

            // Speed is reset to the model's constant speed each time the direction is refreshed.
            UnitData.CurrentSpeed = UnitData.UnitModel.UnitConstant.Speed;
        }
    }
}
